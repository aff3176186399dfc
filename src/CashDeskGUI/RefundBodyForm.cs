/*
 * Shows the lines of an open refund receipt in a grid and lets the cashier choose which lines,
 * quantities and prices to return. Input comes from scanned or typed codes (article code, barcode,
 * or a string matched by SiRegex), from on-screen buttons and from fast keys. Each command changes
 * domainService.Market.RefundReceipt and then calls UpdateBody, which rebinds the grid and the
 * total, or shows the shared PaymentForm once payment mode is set. Marked items are not selected
 * directly but handed to _markForm. Init runs on every ChildShowed, and scanner input is
 * subscribed only while the form is active.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Text.RegularExpressions;
using QuaneRen.Globals;
using QuaneRen.Globals.DataGridStyles;

using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.Domain.Receipt;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.Globals.DolphinClient;
using QuaneRen.MP2003.Globals.DolphinClient.Methods.Profile.Fields;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// Summary description for RefundBodyForm.
	/// </summary>
	public class RefundBodyForm : ChildBaseForm
	{
		private DataGridTableStyle receiptBodyStyle;
		private Label label1;
		private StringLabel artCodeLabel;
		private Panel panel1;
		private Panel panel2;
		private FlatButton okButton;
		private FlatButton escButton;
		private FlatButton addItemsButton;
		private FlatButton clearItemsButton;
		private FlatButton setCountButton;
		private Label label2;
		private MoneyLabel costLabel;
		private FlatButton clearDiscountButton;
		private FlatButton setPriceButton;
		protected FlatButton virtualKeyboard;
        private CashDataGrid receiptBodyGrid;

		/// <summary>
		/// Created once in the constructor and reused for every refund; UpdateBody shows it only
		/// when it is not already showing.
		/// </summary>
		private PaymentForm _paymentForm;
		/// <summary>
		/// Reused dialog that receives a marked item and its quantity via RefreshData before being
		/// shown, instead of the grid setting SelectedCount itself.
		/// </summary>
		private RefundItemInfoForm _markForm;

		/// <summary>
		/// Copied from RefundReceipt.IsMarkRefund in Init; when true, bulk selection of all items
		/// is blocked and its button is hidden.
		/// </summary>
		private bool _isMarkItems;


		public RefundBodyForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Both child forms are built here so their state outlives a single show of this form.
			_paymentForm = new PaymentForm();
			_markForm = new RefundItemInfoForm();
		}

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RefundBodyForm));
			this.receiptBodyGrid = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid();
			this.receiptBodyStyle = new System.Windows.Forms.DataGridTableStyle();
			this.label1 = new System.Windows.Forms.Label();
			this.artCodeLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.clearDiscountButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.setPriceButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.setCountButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.clearItemsButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.addItemsButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.panel2 = new System.Windows.Forms.Panel();
			this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.label2 = new System.Windows.Forms.Label();
			this.costLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
			this.virtualKeyboard = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
			this.captionPanel.SuspendLayout();
			this.infoPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.receiptBodyGrid)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// captionLabel
			// 
			resources.ApplyResources(this.captionLabel, "captionLabel");
			// 
			// formIcon
			// 
			resources.ApplyResources(this.formIcon, "formIcon");
			// 
			// captionPanel
			// 
			resources.ApplyResources(this.captionPanel, "captionPanel");
			// 
			// bottomPanel
			// 
			resources.ApplyResources(this.bottomPanel, "bottomPanel");
			// 
			// infoPanel
			// 
			this.infoPanel.Controls.Add(this.okButton);
			this.infoPanel.Controls.Add(this.escButton);
			resources.ApplyResources(this.infoPanel, "infoPanel");
			// 
			// receiptBodyGrid
			// 
			this.receiptBodyGrid.AllowNavigation = false;
			this.receiptBodyGrid.AllowSorting = false;
			resources.ApplyResources(this.receiptBodyGrid, "receiptBodyGrid");
			this.receiptBodyGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.receiptBodyGrid.CaptionVisible = false;
			this.receiptBodyGrid.DataMember = "";
			this.receiptBodyGrid.FlatMode = true;
			this.receiptBodyGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.receiptBodyGrid.Name = "receiptBodyGrid";
			this.receiptBodyGrid.ParentRowsVisible = false;
			this.receiptBodyGrid.ReadOnly = true;
			this.receiptBodyGrid.RowHeadersVisible = false;
			this.receiptBodyGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																										 this.receiptBodyStyle});
			this.receiptBodyGrid.VisibleChanged += new System.EventHandler(this.receiptBodyGrid_VisibleChanged);
			this.receiptBodyGrid.Resize += new System.EventHandler(this.receiptBodyGrid_Resize);
			// 
			// receiptBodyStyle
			// 
			this.receiptBodyStyle.DataGrid = this.receiptBodyGrid;
			resources.ApplyResources(this.receiptBodyStyle, "receiptBodyStyle");
			this.receiptBodyStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.receiptBodyStyle.RowHeadersVisible = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// artCodeLabel
			// 
			resources.ApplyResources(this.artCodeLabel, "artCodeLabel");
			this.artCodeLabel.BackColor = System.Drawing.Color.White;
			this.artCodeLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.artCodeLabel.Name = "artCodeLabel";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.clearDiscountButton);
			this.panel1.Controls.Add(this.setPriceButton);
			this.panel1.Controls.Add(this.setCountButton);
			this.panel1.Controls.Add(this.clearItemsButton);
			this.panel1.Controls.Add(this.addItemsButton);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// clearDiscountButton
			// 
			this.clearDiscountButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.clearDiscountButton, "clearDiscountButton");
			this.clearDiscountButton.Name = "clearDiscountButton";
			this.clearDiscountButton.TabStop = false;
			this.clearDiscountButton.Click += new System.EventHandler(this.clearDiscountButton_Click);
			// 
			// setPriceButton
			// 
			this.setPriceButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.setPriceButton, "setPriceButton");
			this.setPriceButton.Name = "setPriceButton";
			this.setPriceButton.TabStop = false;
			this.setPriceButton.Click += new System.EventHandler(this.setPriceButton_Click);
			// 
			// setCountButton
			// 
			this.setCountButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.setCountButton, "setCountButton");
			this.setCountButton.Name = "setCountButton";
			this.setCountButton.TabStop = false;
			this.setCountButton.Click += new System.EventHandler(this.setCountButton_Click);
			// 
			// clearItemsButton
			// 
			this.clearItemsButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.clearItemsButton, "clearItemsButton");
			this.clearItemsButton.Name = "clearItemsButton";
			this.clearItemsButton.TabStop = false;
			this.clearItemsButton.Click += new System.EventHandler(this.clearItemsButton_Click);
			// 
			// addItemsButton
			// 
			this.addItemsButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.addItemsButton, "addItemsButton");
			this.addItemsButton.Name = "addItemsButton";
			this.addItemsButton.TabStop = false;
			this.addItemsButton.Click += new System.EventHandler(this.addItemsButton_Click);
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// okButton
			// 
			this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.Name = "okButton";
			this.okButton.TabStop = false;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// escButton
			// 
			this.escButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.escButton, "escButton");
			this.escButton.Name = "escButton";
			this.escButton.TabStop = false;
			this.escButton.Click += new System.EventHandler(this.escButton_Click);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// costLabel
			// 
			resources.ApplyResources(this.costLabel, "costLabel");
			this.costLabel.BackColor = System.Drawing.Color.Transparent;
			this.costLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.costLabel.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("costLabel.MaxMoneyValue")));
			this.costLabel.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("costLabel.MoneyValue")));
			this.costLabel.Name = "costLabel";
			// 
			// virtualKeyboard
			// 
			resources.ApplyResources(this.virtualKeyboard, "virtualKeyboard");
			this.virtualKeyboard.Cursor = System.Windows.Forms.Cursors.Hand;
			this.virtualKeyboard.Name = "virtualKeyboard";
			this.virtualKeyboard.TabStop = false;
			this.virtualKeyboard.UseVisualStyleBackColor = true;
			this.virtualKeyboard.Click += new System.EventHandler(this.virtualKeyboard_Click);
			// 
			// RefundBodyForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.virtualKeyboard);
			this.Controls.Add(this.costLabel);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.artCodeLabel);
			this.Controls.Add(this.receiptBodyGrid);
			this.Name = "RefundBodyForm";
			this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.RefundBodyForm_ChildShowed);
			this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.RefundBodyForm_FastKeyPressed);
			this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.RefundBodyForm_FormActivated);
			this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.RefundBodyForm_FormDeactivated);
			this.Controls.SetChildIndex(this.captionPanel, 0);
			this.Controls.SetChildIndex(this.infoPanel, 0);
			this.Controls.SetChildIndex(this.bottomPanel, 0);
			this.Controls.SetChildIndex(this.receiptBodyGrid, 0);
			this.Controls.SetChildIndex(this.artCodeLabel, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.panel1, 0);
			this.Controls.SetChildIndex(this.panel2, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.costLabel, 0);
			this.Controls.SetChildIndex(this.virtualKeyboard, 0);
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
			this.captionPanel.ResumeLayout(false);
			this.infoPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.receiptBodyGrid)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion



		/// <summary>
		/// Rebuilds the grid's column styles from scratch on each Init, with colours and widths
		/// from the cash profile. Each width comes from a profile parameter and falls back to the
		/// literal after ?? when the parameter is null.
		/// </summary>
		private void InitGrid() 
		{
			CashProfile cashProfile = CashProfile.GetUniqueInstance();

			receiptBodyStyle.HeaderBackColor = cashProfile.Colors[UserColors.Header];
			receiptBodyStyle.HeaderForeColor = cashProfile.Colors[UserColors.HeaderFore];
			receiptBodyGrid.BackgroundColor	 = cashProfile.Colors[UserColors.CommonRow];

			// The WinForms DataGrid matches an array source to a table style named after its
			// element type plus "[]". The style therefore applies only while RefundReceiptItems is
			// bound as an OfflineReceiptItem array.
			receiptBodyStyle.MappingName = "OfflineReceiptItem[]";

			receiptBodyStyle.GridColumnStyles.Clear();

			// The article-name column gets no width here; ResizeGrid stretches it to fill whatever
			// space the other columns leave.
			ColoredTextBoxColumn priceColumn = new ColoredTextBoxColumn();
			priceColumn.HeaderText = GetString(DisplayTexts.Index("DisplayTexts.ArticleName"));
			priceColumn.MappingName = "ArticleName";
			priceColumn.ShowSelect = true;

			ColoredTextBoxColumn priceBoldColumn = new ColoredTextBoxColumn();
			priceBoldColumn.HeaderText = GetString(DisplayTexts.Index("DisplayTexts.Price")); 
			priceBoldColumn.MappingName = "Price";
			priceBoldColumn.ShowSelect = true;
			priceBoldColumn.Width = cashProfile.Parameters.GetNumberParameter(CashPvg.RefundReceiptPriceColumnWidth) ?? 90;
			priceBoldColumn.Alignment = HorizontalAlignment.Right;

			ColoredTextBoxColumn countColumn = new ColoredTextBoxColumn();
			countColumn.HeaderText = GetString(DisplayTexts.Index("DisplayTexts.Count"));
			countColumn.MappingName = "SelectedCount";
			countColumn.ShowSelect = true;
			countColumn.Width = cashProfile.Parameters.GetNumberParameter(CashPvg.RefundReceiptCountColumnWidth) ?? 70;
			countColumn.Alignment = HorizontalAlignment.Right;

			ColoredTextBoxColumn totalCostColumn = new ColoredTextBoxColumn();
			totalCostColumn.HeaderText = GetString(DisplayTexts.Index("DisplayTexts.TotalCost"));
			totalCostColumn.MappingName = "TotalCost";
			totalCostColumn.ShowSelect = true;
			totalCostColumn.Width = cashProfile.Parameters.GetNumberParameter(CashPvg.RefundReceiptTotalCostColumnWidth) ?? 90;
			totalCostColumn.Alignment = HorizontalAlignment.Right;

			ColoredTextBoxColumn barCodeColumn = new ColoredTextBoxColumn();
			barCodeColumn.HeaderText = GetString(DisplayTexts.Index("DisplayTexts.BarCode"));
			barCodeColumn.MappingName = "BarCode";
			barCodeColumn.ShowSelect = true;
			barCodeColumn.Width = cashProfile.Parameters.GetNumberParameter(CashPvg.RefundReceiptBarcodeColumnWidth) ?? 140;
			barCodeColumn.Alignment = HorizontalAlignment.Left;

			ColoredTextBoxColumn articleCodeColumn = new ColoredTextBoxColumn();
			articleCodeColumn.HeaderText = GetString(DisplayTexts.Index("DisplayTexts.ArticleCode"));
			articleCodeColumn.MappingName = "ArticleCode";
			articleCodeColumn.ShowSelect = true;
			articleCodeColumn.Width = cashProfile.Parameters.GetNumberParameter(CashPvg.RefundReceiptArticleCodeColumnWidth) ?? 70;
			articleCodeColumn.Alignment = HorizontalAlignment.Left;

			ColoredTextBoxColumn unitColumn = new ColoredTextBoxColumn();
			unitColumn.HeaderText = GetString(DisplayTexts.Index("DisplayTexts.ReceiptUnit"));
			unitColumn.MappingName = "UnitName";
			unitColumn.ShowSelect = true;
			unitColumn.Width = cashProfile.Parameters.GetNumberParameter(CashPvg.RefundReceiptUnitColumnWidth) ?? 70;
			unitColumn.Alignment = HorizontalAlignment.Center;

			ColoredTextBoxColumn discountColumn = new ColoredTextBoxColumn();
			discountColumn.HeaderText = GetString(DisplayTexts.Index("DisplayTexts.Dicount"));
			discountColumn.MappingName = "TotalDiscountSum";
			discountColumn.ShowSelect = true;
			discountColumn.Width = cashProfile.Parameters.GetNumberParameter(CashPvg.RefundReceiptDiscountColumnWidth) ?? 80;
			discountColumn.Alignment = HorizontalAlignment.Right;

			ColoredTextBoxColumn avansCountColumn = new ColoredTextBoxColumn();
			avansCountColumn.HeaderText = GetString(DisplayTexts.Index("DisplayTexts.AvansCount"));
			avansCountColumn.MappingName = "AvansOutCount";
			avansCountColumn.ShowSelect = true;
			avansCountColumn.Width = cashProfile.Parameters.GetNumberParameter(CashPvg.RefundReceiptAvansCountColumnWidth) ?? 70;
			avansCountColumn.Alignment = HorizontalAlignment.Right;
			// Only this column paints a per-row background, and it is added to the grid only for
			// advance receipts.
			avansCountColumn.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn_NeedBackground);

			ColoredTextBoxColumn isMarkViewColumn = new ColoredTextBoxColumn();
			isMarkViewColumn.HeaderText = GetString(DisplayTexts.Index("DisplayTexts.IM"));
			isMarkViewColumn.MappingName = "IsMarkView";
			isMarkViewColumn.ShowSelect = true;
			isMarkViewColumn.Width = cashProfile.Parameters.GetNumberParameter(CashPvg.RefundReceiptMarkColumnWidth) ?? 40;
			isMarkViewColumn.Alignment = HorizontalAlignment.Right;

			// Both layouts keep the article-name column at index 3, which ResizeGrid relies on.
			// The advance layout adds AvansOutCount after the count column.
			DataGridColumnStyle[] columns = domainService.Market.RefundReceipt.IsAvans
				? new DataGridColumnStyle[] { isMarkViewColumn, barCodeColumn, articleCodeColumn, priceColumn, priceBoldColumn, countColumn, avansCountColumn, unitColumn, discountColumn, totalCostColumn }
				: new DataGridColumnStyle[] { isMarkViewColumn, barCodeColumn, articleCodeColumn, priceColumn, priceBoldColumn, countColumn,						   unitColumn, discountColumn, totalCostColumn };

			receiptBodyStyle.GridColumnStyles.AddRange(columns);
		}


		/// <summary>
		/// Looks up the row's item by e.RowNum in the list bound to the grid. Rows whose
		/// advance-out count is set get a light coral brush; other rows keep whatever brush e
		/// already carries.
		/// </summary>
		private void coloredColumn_NeedBackground(object sender, ColoredTextBoxColumn.NeedBackgroundEventArgs e)
		{
			CurrencyManager cm = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
			OfflineReceiptItem item = (OfflineReceiptItem)cm.List[e.RowNum];
			if(!item.AvansOutCount.IsEmpty)
			{
				e.Brush = new SolidBrush(Color.LightCoral);
			}
		}


		/// <summary>
		/// Widens or narrows column 3 so that all columns together fill the grid minus the visible
		/// vertical scrollbar and 4 pixels. Example: grid 800, columns summing to 700, scrollbar 17
		/// gives column 3 an extra 79. Because the current width of column 3 is part of the sum,
		/// repeated calls settle on the same total.
		/// </summary>
		private void ResizeGrid() 
		{
			if(receiptBodyGrid.DataSource == null) return;

			// Определяем ширину вертикального скроллбара
			int vscrollBarWidth = 0;
			// Only the first VScrollBar child counts; if it is hidden, the width stays 0.
			foreach (Control ctrl in receiptBodyGrid.Controls)
			{
				VScrollBar vscrollBar = ctrl as VScrollBar;
				if (vscrollBar == null) continue;
				if (vscrollBar.Visible == false) break;
				vscrollBarWidth = vscrollBar.Width;
				break;
			}

			int totalHeaderWidth = 0;
			foreach (DataGridColumnStyle avStyle in receiptBodyStyle.GridColumnStyles)
			{
				totalHeaderWidth += avStyle.Width;
			}
			receiptBodyStyle.GridColumnStyles[3].Width += receiptBodyGrid.Width - totalHeaderWidth - vscrollBarWidth - 4;
		}


		/// <summary>
		/// Setting payment mode makes UpdateBody switch to the payment form instead of refreshing
		/// the grid.
		/// </summary>
		private void RefundBodyOk()
		{
			domainService.Market.RefundReceipt.IsPaymentMode = true;
			UpdateBody();
		}


		/// <summary>
		/// The domain service leaves the refund receipt first, and only then is the form hidden.
		/// </summary>
		private void RefundBodyCancel()
		{
			domainService.ExitRefundReceipt();

			ChildHide();
		}


		private void RefundBodyClearItems()
		{
			domainService.Market.RefundReceipt.ClearRefundItems();

			UpdateBody();
		}


		/// <summary>
		/// The check repeats the hidden button's rule because the fast key reaches this method too.
		/// </summary>
		private void RefundBodyAddItems()
		{
			if(!_isMarkItems)
			{
				domainService.Market.RefundReceipt.SetMaxAllRefundItems();
				UpdateBody();
			}
		}

		/// <summary>
		/// Opens a quantity keyboard for the current row, preset to the selected count or, if none
		/// is selected, to the full count, and capped at the full count. IsOk and Count are read as
		/// soon as ChildShow returns, and the keyboard is closed in every path that reaches the
		/// end.
		/// </summary>
		private void RefundBodySetCount()
		{
			CurrencyManager cm = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
			if(cm.Position == -1) return;
			OfflineReceiptItem item = (OfflineReceiptItem)cm.Current;
			if(item == null) return;
			// Rows with nothing left to refund are skipped.
			if(item.Count == item.Count.EmptyQuantity) return;

			QuantityKeyboardForm qkb = new QuantityKeyboardForm();
            qkb.Count = item.SelectedCount.IsEmpty ? item.Count : item.SelectedCount;
			qkb.MaxCount = item.Count;
			qkb.IsDeactivatedScale = true;
			qkb.ChildShow(ChildInfo);
			if(qkb.IsOk && item.SelectedCount != qkb.Count)
			{
				// For items that need Si, Ukz or SiOrUkz, a zero entry clears the selection
				// together with both codes. Otherwise the item's unit type must be Весовой,
				// Штучный, or Дробно_весовой with PartialType Никакой, since && binds tighter than
				// ||. Штучный then needs an amount of exactly 1 and Дробно_весовой exactly 1000.
				// Весовой passes with any amount.
				if(item.IsNeedSi || item.IsNeedUkz || item.IsNeedSiOrUkz)
				{
					if(qkb.Count == qkb.Count.EmptyQuantity)
					{
						item.SelectedCount = qkb.Count;
						item.Si = null;
						item.Ukz = null;
					}
					else if(!(item.Count.Type == QuaneRen.Globals.Units.Quantity.QuantityTypes.Весовой ||
						item.Count.Type == QuaneRen.Globals.Units.Quantity.QuantityTypes.Штучный ||
						item.Count.Type == QuaneRen.Globals.Units.Quantity.QuantityTypes.Дробно_весовой && item.Count.PartialType == QuaneRen.Globals.Units.Quantity.PartialTypes.Никакой))
					{
						domainService.ShowDomainMessage(MessageType.Error, "Количество не может быть делимым по маске для маркируемого товара!");
					}
					else if(item.Count.Type == QuaneRen.Globals.Units.Quantity.QuantityTypes.Штучный && qkb.Count.Amount != 1)
					{
						domainService.ShowDomainMessage(MessageType.Error, "Количество должно быть равно 1!");
					}
					else if(item.Count.Type == QuaneRen.Globals.Units.Quantity.QuantityTypes.Дробно_весовой && qkb.Count.Amount != 1000)
					{
						domainService.ShowDomainMessage(MessageType.Error, "Количество должно быть равно 1!");
					}
					else
					{
						item.Si = null;
						item.Ukz = null;

						// Old codes are cleared first, so the marked quantity is set through
						// _markForm rather than directly.
						_markForm.RefreshData(item, qkb.Count);
					    _markForm.ChildShow(ChildInfo);
					}
				}
				else item.SelectedCount = qkb.Count;

				// The body refreshes after any changed entry, including ones rejected with an
				// error message above.
				UpdateBody();
			}
			qkb.Close();
		}


		/// <summary>
		/// Works only on a row that already has a selected count; cancels that row's discount and
		/// refreshes the total.
		/// </summary>
		private void RefundBodyClearDiscountItem()
		{
			CurrencyManager cm = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
			if(cm.Position == -1) return;
			OfflineReceiptItem item = (OfflineReceiptItem)cm.Current;
			if(item == null) return;
			if(item.SelectedCount == item.SelectedCount.EmptyQuantity) return;

			item.CancelDiscount();

			UpdateBody();
		}

		/// <summary>
		/// Same row preconditions as clearing a discount. The new price is applied only when the
		/// dialog confirms a value that differs from the current one.
		/// </summary>
		private void RefundBodySetPrice()
		{
			CurrencyManager cm = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
			if(cm.Position == -1) return;
			OfflineReceiptItem item = (OfflineReceiptItem)cm.Current;
			if(item == null) return;
			if(item.SelectedCount == item.SelectedCount.EmptyQuantity) return;

			MoneyKeyboardForm mkb = new MoneyKeyboardForm();
			mkb.Summa = item.Price;

			mkb.IsDialog = true;
			mkb.ChildShow(ChildInfo);
			if(mkb.IsOk && item.Price != mkb.Summa)
			{
				item.Price = mkb.Summa;
				UpdateBody();
			}
			mkb.Close();
		}


		/// <summary>
		/// Moves the grid selection by changing the position of the list's CurrencyManager rather
		/// than the grid itself.
		/// </summary>
		private void NextRefundItem()
		{
			CurrencyManager cm = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
			cm.Position++;
		}

		private void PreviousRefundItem()
		{
			CurrencyManager cm = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
			cm.Position--;
		}


		/// <summary>
		/// Resolves the code in artCodeLabel to a receipt row and selects it for refund. It returns
		/// false for an empty label or a rejected scan, and true otherwise, including when no row
		/// matched. A handled row clears the label, so text left afterwards means nothing matched.
		/// </summary>
		private bool SetReceiptItem()
		{
			if(artCodeLabel.Text == "") return false;

			string artCode = artCodeLabel.Text;
			CurrencyManager cm = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];

				string gtin = string.Empty;
				uint? si_qty = null;
				uint? dec_place = null;

				// When the code matches SiRegex, its named groups gtin, qty and dec_place are
				// read. A missing or empty group leaves its default: empty gtin, null quantity.
				if (domainService.CurrentCashProfile.Parameters.SiRegex?.IsMatch(artCode) == true)
				{
					GroupCollection groups = domainService.CurrentCashProfile.Parameters.SiRegex.Match(artCode).Groups;

					string gtinGroup = groups["gtin"]?.Value;
					if (!string.IsNullOrEmpty(gtinGroup))
					{
						gtin = gtinGroup;
					}

					string qtyGroup = groups["qty"]?.Value;
					if (!string.IsNullOrEmpty(qtyGroup))
					{
						try
						{
							si_qty = uint.Parse(qtyGroup);

							if (si_qty.HasValue)
							{
								string decPlaceGroup = groups["dec_place"]?.Value;
								if (!string.IsNullOrEmpty(decPlaceGroup))
								{
									dec_place = uint.Parse(decPlaceGroup);
									// The SI quantity is scaled as qty × 1000 / 10^dec_place. For
									// example, qty 15 with dec_place 1 gives 1500, while a
									// dec_place of 0 keeps the raw value.
									if (dec_place.Value > 0)
										si_qty = (si_qty.Value * 1000) / (uint)Math.Pow(10, dec_place.Value);
								}
							}
						}
						catch (Exception ex)
						{
							// A qty or dec_place that fails to parse is logged and reported, and
							// the whole scan is rejected.
							QuaneRen.Globals.Log.Write(ex, this);
							domainService.ShowDomainMessage(MessageType.Error, true, "Не удается получить количеств из СИ!");
							return false;
						}
					}
				}

				// Rows are searched in order. The first row that matches and is not yet selected
				// is handled, then the loop stops.
				for(int i = 0; i < cm.List.Count; i++)
				{
					OfflineReceiptItem item = (OfflineReceiptItem)cm.List[i];
					// GTIN matching applies only to rows needing Si or SiOrUkz. Such a row that is
					// already selected is skipped entirely, so repeated scans of one GTIN fill the
					// next free row.
					if (!string.IsNullOrEmpty(gtin) && (item.IsNeedSi || item.IsNeedSiOrUkz) && item.Gtin == gtin)
					{
						if (item.SelectedCount.IsEmpty == false) continue;
						try
						{
							if (item.IsNeedSi || item.IsNeedUkz || item.IsNeedSiOrUkz)
							{
								// The quantity comes from the SI when it carried one; otherwise it
								// is derived from the unit type, with the same rules as manual
								// counting.
								QuaneRen.Globals.Units.Quantity qty = item.Count.EmptyQuantity;
								if (si_qty.HasValue)
								{
									qty = new QuaneRen.Globals.Units.Quantity(si_qty.Value, item.Count.Type, item.Count.PartialType);
								}
								else
								{
									if (item.Count.Type == QuaneRen.Globals.Units.Quantity.QuantityTypes.Штучный)
									{
										qty = new QuaneRen.Globals.Units.Quantity(1, item.Count.Type, item.Count.PartialType);
									}
									else if (item.Count.Type == QuaneRen.Globals.Units.Quantity.QuantityTypes.Дробно_весовой && item.Count.PartialType == QuaneRen.Globals.Units.Quantity.PartialTypes.Никакой)
									{
										qty = new QuaneRen.Globals.Units.Quantity(1000, item.Count.Type, item.Count.PartialType);
									}
									else if(item.Count.Type == QuaneRen.Globals.Units.Quantity.QuantityTypes.Весовой)
									{
										qty = item.Count;
									}
									else
									{
										domainService.ShowDomainMessage(MessageType.Error, "Количество не может быть делимым по маске для маркируемого товара!");
										return false;
									}
								}

								// Any break, return or exception inside this try still runs the
								// finally block, so the entry is cleared and the row reselected
								// even on error.
								if(qty.IsEmpty) break;

								// The same SI string may be used only once per refund receipt.
								if(domainService.Market.RefundReceipt.ContainsRefundSi(artCode))
								{
									domainService.ShowDomainMessage(MessageType.Error, "СИ уже было отсканировано в данном чеке!");
									return false;
								}

								if(item.IsNeedSi || item.IsNeedSiOrUkz)
								{
									// For a row needing only Si, the SI quantity must equal the
									// row's whole refundable count.
									if(!item.IsNeedUkz && item.Count != qty)
									{
										domainService.ShowDomainMessage(MessageType.Error, "Количество в СИ отличается от доступного количества к возврату!");
										return false;
									}
								}

								item.Si = artCode;

								// Rows that also need Ukz, or only SiOrUkz with Ukz, go to
								// _markForm with the quantity; the rest are selected here.
								if ((item.IsNeedSi || item.IsNeedSiOrUkz) && !item.IsNeedUkz)
								{
									item.SelectedCount = qty;
								}
								else
								{
									_markForm.RefreshData(item, qty);
									_markForm.ChildShow(ChildInfo);
								}
							}
							else
							{
								item.SelectedCount = item.Count;
							}
						}
						finally
						{
							// UpdateBody may rebind the grid, so the CurrencyManager is fetched
							// again before the matched row is reselected.
							artCodeLabel.Text = "";
							UpdateBody();
							cm = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
							cm.Position = i;
						}
						break;
					}
					// Without an SI match, the code is compared to the article code (only if it
					// parses as an integer) and to the barcode.
					if ((Const.IsInteger(artCode) && item.ArticleCode == int.Parse(artCode)) || item.BarCode == artCode)
					{
						// An already selected row with the same code is passed over, so the next
						// identical row can be chosen.
						if (item.SelectedCount.IsEmpty)
						{
							try
							{
								if (item.IsNeedSi || item.IsNeedUkz || item.IsNeedSiOrUkz)
								{
									QuaneRen.Globals.Units.Quantity qty = item.Count.EmptyQuantity; 
									if(item.Count.Type == QuaneRen.Globals.Units.Quantity.QuantityTypes.Штучный)
									{
										qty = new QuaneRen.Globals.Units.Quantity(1, item.Count.Type, item.Count.PartialType);
									}
									else if(item.Count.Type == QuaneRen.Globals.Units.Quantity.QuantityTypes.Дробно_весовой && item.Count.PartialType == QuaneRen.Globals.Units.Quantity.PartialTypes.Никакой)
									{
										qty = new QuaneRen.Globals.Units.Quantity(1000, item.Count.Type, item.Count.PartialType);
									}
									else if(item.Count.Type == QuaneRen.Globals.Units.Quantity.QuantityTypes.Весовой)
									{
										qty = item.Count;
									}
									else
									{
										domainService.ShowDomainMessage(MessageType.Error, "Количество не может быть делимым по маске для маркируемого товара!");
										return false;
									}

									if(qty.IsEmpty) break;

									_markForm.RefreshData(item, qty);
									_markForm.ChildShow(ChildInfo);
								}
								else
								{
									item.SelectedCount = item.Count;
								}
							}
							finally
							{	
								artCodeLabel.Text = "";
								UpdateBody();
								cm = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
								cm.Position = i;
							}
							break;
						}
					}
				}
			

			// The label is still filled only when no row was handled.
			if(artCodeLabel.Text != "")
			{
				// если артикул не найден
				domainService.ShowDomainMessage(MessageType.Error, GetString(DisplayTexts.Index("DisplayTexts.MessageStr42"))); 
			}
			return true;
		}


		/// <summary>
		/// Runs on each ChildShowed. _isMarkItems is set first because UpdateBody reads it. Fast
		/// keys are declared before RegisterFastKeys, and InitGrid builds the table style before
		/// UpdateBody binds data.
		/// </summary>
		private void Init()
		{
			_isMarkItems = domainService.Market.RefundReceipt.IsMarkRefund;

			InitFastButton(okButton,				FastKeys.RefundReceipt_Ok,				false, false,  true, true);
			InitFastButton(escButton,				FastKeys.RefundReceipt_Cancel,			false, false,  true, true);

			InitFastButton(clearItemsButton,		FastKeys.RefundReceipt_ClearItems,		false, false,  true, true);
			InitFastButton(addItemsButton,			FastKeys.RefundReceipt_AddItems,		false, false,  true, true);
			InitFastButton(setCountButton,			FastKeys.RefundReceipt_SetCount,		false, false,  true, true);

			InitFastButton(clearDiscountButton,		FastKeys.RefundReceipt_ClearDiscItem,	false, false,  true, true);
			InitFastButton(setPriceButton,			FastKeys.RefundReceipt_SetPrice,		false, false,  true, true);

			InitFastButton(FastKeys.RefundReceipt_NextRefundItem,		false);
			InitFastButton(FastKeys.RefundReceipt_PreviousRefundItem,	false);

			InitFastButton(FastKeys.KeyCodeEnter,						false);
			InitFastButton(FastKeys.KeyCodeEsc,							false);

			RegisterFastKeys();
			
			// инициализировать таблицу
			InitGrid();
			UpdateBody();
			artCodeLabel.Text = "";
			
			costLabel.BorderStyle = BorderStyle.None;



			// установить размеры кнопок
			clearItemsButton.Width = 230;
			addItemsButton.Width = 230;
			setCountButton.Width = 300;
			clearDiscountButton.Width = 250;
			setPriceButton.Width = 250;

			// Preferred widths total 1260. If panel1 is narrower, each button is capped at a fifth
			// of it; for example, a 1000-wide panel makes all five buttons 200.
			int sum = clearItemsButton.Width + addItemsButton.Width + setCountButton.Width + clearDiscountButton.Width + setPriceButton.Width;
			if(sum > panel1.Width)
			{
				int w = panel1.Width / 5;
				clearItemsButton.Width = clearItemsButton.Width > w ? w : clearItemsButton.Width;
				addItemsButton.Width = addItemsButton.Width > w ? w : addItemsButton.Width;
				setCountButton.Width = setCountButton.Width > w ? w : setCountButton.Width;
				clearDiscountButton.Width = clearDiscountButton.Width > w ? w : clearDiscountButton.Width;
				setPriceButton.Width = setPriceButton.Width > w ? w : setPriceButton.Width;
			}

			addItemsButton.Visible = !_isMarkItems;
		}

		/// <summary>
		/// Hides the form when the receipt is closed but still carries on. In payment mode it shows
		/// the payment form once and refreshes it on every call. Otherwise it rebinds the items and
		/// shows ReceiptSum.
		/// </summary>
		private void UpdateBody()
		{
			if(!domainService.Market.RefundReceipt.IsOpen)
			{
				ChildHide();
			}

			if(domainService.Market.RefundReceipt.IsPaymentMode)
			{
				_paymentForm.IsRefund = true;
				_paymentForm.IsNulabel = false;

				if(!_paymentForm.IsShowed)
				{
					_paymentForm.ChildShow(ChildInfo);
				}
				
				_paymentForm.RefreshPaymentForm();
			}
			else
			{
				// проверить, существует ли коллекция товаров чека
				if(receiptBodyGrid.DataSource == null)
				{
					receiptBodyGrid.DataSource = domainService.Market.RefundReceipt.RefundReceiptItems;
				}
				else
				{
					// The old position is read before rebinding and reapplied to the new binding,
					// so the selected row survives the refresh.
					CurrencyManager cm = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
					int pos = cm.Position;
					
					receiptBodyGrid.DataSource = domainService.Market.RefundReceipt.RefundReceiptItems;
					((CurrencyManager)BindingContext[receiptBodyGrid.DataSource]).Position = pos;
				}

				costLabel.MoneyValue = domainService.Market.RefundReceipt.ReceiptSum;
			}

			addItemsButton.Visible = !_isMarkItems;
		}

		private void RefundBodyForm_ChildShowed(object sender, EventArgs e)
		{
			Init();
		}

		private void receiptBodyGrid_Resize(object sender, EventArgs e)
		{
			ResizeGrid();
		}

		private void addItemsButton_Click(object sender, EventArgs e)
		{
			RefundBodyAddItems();
		}

		private void clearItemsButton_Click(object sender, EventArgs e)
		{
			RefundBodyClearItems();
		}

		private void setCountButton_Click(object sender, EventArgs e)
		{
			RefundBodySetCount();
		}

		private void clearDiscountButton_Click(object sender, EventArgs e)
		{
			RefundBodyClearDiscountItem();
		}

		private void setPriceButton_Click(object sender, EventArgs e)
		{
			RefundBodySetPrice();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			RefundBodyOk();
		}

		private void escButton_Click(object sender, EventArgs e)
		{
			RefundBodyCancel();
		}

		/// <summary>
		/// Checks the pressed key against each configured fast key in turn. Every handled key sets
		/// e.IsCommit.
		/// </summary>
		private void RefundBodyForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
		
			CashProfile cashProfile = CashProfile.GetUniqueInstance();
			if(e.Key == cashProfile.CashFastKeys[FastKeys.KeyCodeEnter].Key)
			{
				// Only a false result, from an empty entry or a rejected scan, lets the key fall
				// through to the checks below.
				bool result = SetReceiptItem();
				e.IsCommit = true;
				if(result) return;
			}

			if(e.Key == cashProfile.CashFastKeys[FastKeys.KeyCodeEsc].Key)
			{
				e.IsCommit = true;
				// Esc first just clears typed text. With an empty entry it falls through, so a
				// cancel key bound to the same key can still act.
				if(artCodeLabel.Text != "")
				{
					artCodeLabel.Text = "";
					return;
				}
			}
		

			if(e.Key == cashProfile.CashFastKeys[FastKeys.RefundReceipt_Ok].Key)
			{
				RefundBodyOk();
				e.IsCommit = true;
				return;
			}

			if(e.Key == cashProfile.CashFastKeys[FastKeys.RefundReceipt_Cancel].Key)
			{
				RefundBodyCancel();
				e.IsCommit = true;
				return;
			}

			if(e.Key == cashProfile.CashFastKeys[FastKeys.RefundReceipt_ClearItems].Key)
			{
				RefundBodyClearItems();
				e.IsCommit = true;
				return;
			}

			if(e.Key == cashProfile.CashFastKeys[FastKeys.RefundReceipt_AddItems].Key)
			{
				RefundBodyAddItems();
				e.IsCommit = true;
				return;
			}

			if(e.Key == cashProfile.CashFastKeys[FastKeys.RefundReceipt_SetCount].Key)
			{
				RefundBodySetCount();
				e.IsCommit = true;
				return;
			}

			if(e.Key == cashProfile.CashFastKeys[FastKeys.RefundReceipt_SetPrice].Key)
			{
				RefundBodySetPrice();
				e.IsCommit = true;
				return;
			}

			if(e.Key == cashProfile.CashFastKeys[FastKeys.RefundReceipt_ClearDiscItem].Key)
			{
				RefundBodyClearDiscountItem();
				e.IsCommit = true;
				return;
			}

			if(e.Key == cashProfile.CashFastKeys[FastKeys.RefundReceipt_NextRefundItem].Key)
			{
				NextRefundItem();
				e.IsCommit = true;
				return;
			}

			if(e.Key == cashProfile.CashFastKeys[FastKeys.RefundReceipt_PreviousRefundItem].Key)
			{
				PreviousRefundItem();
				e.IsCommit = true;
				return;
			}
		}

		/// <summary>
		/// The article handler is added on each activation and removed on each deactivation, so
		/// scanner input reaches this form only while it is active.
		/// </summary>
		private void RefundBodyForm_FormActivated(object sender, EventArgs e)
		{
			// если по какой-то причине чек закрыт (закончился срок действия), то сворачиваем форму
			if(!domainService.Market.RefundReceipt.IsOpen)
			{
				ChildHide();
				return;
			}
			UpdateBody();

			deviceManager.ArticleMessage += new DeviceManager.ArticleMessageEventHandler(deviceManager_ArticleMessage);
		}


		private void RefundBodyForm_FormDeactivated(object sender, EventArgs e)
		{
			if(e == null)
				throw new ArgumentNullException("e");

			// Removing a new delegate instance works because delegates with the same target and
			// method compare equal.
			deviceManager.ArticleMessage -= new DeviceManager.ArticleMessageEventHandler(deviceManager_ArticleMessage);
		}


		/// <summary>
		/// A whole message replaces the entry and is processed at once. Pieces are appended and
		/// wait for a later whole message or the Enter key.
		/// </summary>
		private void ArticleMessage(DeviceManager.StringMessageEventArgs e)
		{
			if(!e.PieceOfMessage)
			{
				// цельная строка
				artCodeLabel.Text = e.Message;
				SetReceiptItem();
			}
			else
			{
				// часть строки
				artCodeLabel.AddString(e.Message);
			}
		}


		private delegate void ArticleMessageDelegate(DeviceManager.StringMessageEventArgs e);

		/// <summary>
		/// Device events may arrive on another thread, so they are moved to the UI thread with
		/// Invoke before the labels and grid are touched.
		/// </summary>
		private void deviceManager_ArticleMessage(object sender, DeviceManager.StringMessageEventArgs e)
		{
			if(InvokeRequired)
			{
				ArticleMessageDelegate d = new ArticleMessageDelegate(ArticleMessage);
				Invoke(d, new object[] { e });
				return;
			}
			ArticleMessage(e);
		}

		private void receiptBodyGrid_VisibleChanged(object sender, EventArgs e)
		{
			ResizeGrid();
		}

		private void virtualKeyboard_Click(object sender, EventArgs e)
		{
			domainService.VirtualNumberKeyboard(0);
		}
	}
}
