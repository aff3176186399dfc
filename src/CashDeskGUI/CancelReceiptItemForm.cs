/*
 * Shows the open receipt's items that are not yet cancelled in a grid and cancels the selected
 * one, choosing the row with navigation keys or with codes from the device manager's article
 * messages. Showing the form runs Init and then UpdateReceiptBody to bind the grid.
 * SelectReceiptItem matches the typed or scanned code to a row, and CancelReceiptItemOk passes
 * that row to domainService. The device subscription lives only while the form is active. Messages
 * arrive off the UI thread and are marshalled with BeginInvoke, and _syncCancel with isStartCancel
 * drops them while a cancellation is running.
 */
namespace QuaneRen.MP2003.CashDesk.CashDeskGUI 
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using QuaneRen.Globals;
	using QuaneRen.Globals.DataGridStyles;
	using QuaneRen.MP2003.Globals.CashDesk;
	using QuaneRen.MP2003.CashDesk.Globals.Forms;
	using QuaneRen.MP2003.CashDesk.Globals;
	using QuaneRen.MP2003.CashDesk.CashDeskSys;
	using static QuaneRen.MP2003.CashDesk.CashDeskSys.Domain.Receipt;
	using domain = QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;

	public class CancelReceiptItemForm : ChildBaseForm 
	{
		#region Windows controls and data members
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton	okButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid	receiptBodyGrid;
		private System.Windows.Forms.DataGridTableStyle	receiptBodyStyle;
		private System.Windows.Forms.Label				label1;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel	artCodeLabel;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton	escButton;

		/// <summary>
		/// Guards isStartCancel, which is written on the UI thread and read on the thread that
		/// raises ArticleMessage.
		/// </summary>
		private object _syncCancel = new object();
		private bool isStartCancel;
		/// <summary>
		/// Row index last matched through an item's Si or Ukz value. A marked item whose quantity
		/// is above one may only be cancelled while this equals the current row. SelectReceiptItem
		/// resets it to null on every call.
		/// </summary>
		private int? findPos;
		#endregion
		#region Constructors
		public CancelReceiptItemForm()
		{
			InitializeComponent();
			// DataSource is still null here, so the ResizeGrid call at the end of InitGrid returns
			// at once. Column fitting happens later on the grid's Resize and VisibleChanged
			// events.
			InitGrid();
		}
		#endregion

		#region Initialize methods
		private void Init()
		{
			CashProfile profile = CashProfile.GetUniqueInstance();
			captionPanel.BackColor = profile.Colors[UserColors.frmBackCaption];
			SetColtrolFontColor(captionPanel, profile.Colors[UserColors.frmFontCaption]);

			InitFastButton(FastKeys.f9, false);
			InitFastButton(FastKeys.f8, false);
			InitFastButton(okButton, FastKeys.OK, false, false, true, true);
			InitFastButton(escButton, FastKeys.ESC, false, false, true, true);
			InitFastButton(FastKeys.F2, false);
			InitFastButton(FastKeys.F3, false);
			// Registers the keys only after every fast button above has been set up.
			RegisterFastKeys();
		}

		private void InitGrid()
		{
			CashProfile profile = CashProfile.GetUniqueInstance();
			receiptBodyStyle.HeaderBackColor = profile.Colors[UserColors.frmBackHeader];
			receiptBodyStyle.HeaderForeColor = profile.Colors[UserColors.frmFontHeader];
			receiptBodyGrid.BackgroundColor = profile.Colors[UserColors.frmBackMain];
			// The mapping name must match the type name of the bound array so the grid picks this
			// style for ReceiptItem[] sources, including the empty array used for a closed
			// receipt.
			receiptBodyStyle.MappingName = "ReceiptItem[]";
			receiptBodyStyle.GridColumnStyles.Clear();

			ColoredTextBoxColumn artName = new ColoredTextBoxColumn();
			artName.HeaderText = GetString(2195);
			artName.MappingName = "ArticleName";
			artName.ShowSelect = true;

			ColoredTextBoxColumn priceCol = new ColoredTextBoxColumn();
			priceCol.HeaderText = GetString(2196);
			priceCol.MappingName = "Price";
			priceCol.ShowSelect = true;
			priceCol.Alignment = HorizontalAlignment.Right;
			int? gridWidth = profile.Parameters.GetNumberParameter(CashPvg.GridPriceWidth);
			// Each width comes from a profile parameter and falls back to a fixed default when it
			// is unset, for example 90 for price.
			priceCol.Width = gridWidth.HasValue ? gridWidth.Value : 90;

			ColoredTextBoxColumn countCol = new ColoredTextBoxColumn();
			countCol.HeaderText = GetString(2197);
			countCol.MappingName = "Count";
			countCol.ShowSelect = true;
			countCol.Alignment = HorizontalAlignment.Right;
			gridWidth = profile.Parameters.GetNumberParameter(CashPvg.GridCountWidth);
			countCol.Width = gridWidth.HasValue ? gridWidth.Value : 70;

			ColoredTextBoxColumn costCol = new ColoredTextBoxColumn();
			costCol.HeaderText = GetString(2198);
			costCol.MappingName = "Cost";
			costCol.ShowSelect = true;
			costCol.Alignment = HorizontalAlignment.Right;
			gridWidth = profile.Parameters.GetNumberParameter(CashPvg.GridSumWidth);
			costCol.Width = gridWidth.HasValue ? gridWidth.Value : 90;

			ColoredTextBoxColumn barCodeCol = new ColoredTextBoxColumn();
			barCodeCol.HeaderText = GetString(2199);
			barCodeCol.MappingName = "BarCode";
			barCodeCol.ShowSelect = true;
			barCodeCol.Alignment = HorizontalAlignment.Left;
			gridWidth = profile.Parameters.GetNumberParameter(CashPvg.GridBarcodeWidth);
			barCodeCol.Width = gridWidth.HasValue ? gridWidth.Value : 140;

			ColoredTextBoxColumn artCodeCol = new ColoredTextBoxColumn();
			artCodeCol.HeaderText = GetString(2200);
			artCodeCol.MappingName = "ArticleCode";
			artCodeCol.ShowSelect = true;
			artCodeCol.Alignment = HorizontalAlignment.Left;
			gridWidth = profile.Parameters.GetNumberParameter(CashPvg.GridArticleWidth);
			artCodeCol.Width = gridWidth.HasValue ? gridWidth.Value : 70;

			ColoredTextBoxColumn unitNameCol = new ColoredTextBoxColumn();
			unitNameCol.HeaderText = GetString(2201);
			unitNameCol.MappingName = "UnitName";
			unitNameCol.ShowSelect = true;
			unitNameCol.Alignment = HorizontalAlignment.Center;
			gridWidth = profile.Parameters.GetNumberParameter(CashPvg.GridUnitWidth);
			unitNameCol.Width = gridWidth.HasValue ? gridWidth.Value : 70;

			ColoredTextBoxColumn priceAdditionalCurrencyCol = new ColoredTextBoxColumn();
			priceAdditionalCurrencyCol.HeaderText = GetString(2905);
			priceAdditionalCurrencyCol.MappingName = "PriceAdditionalCurrency";
			priceAdditionalCurrencyCol.ShowSelect = true;
			priceAdditionalCurrencyCol.Alignment = HorizontalAlignment.Right;

			gridWidth = profile.Parameters.GetNumberParameter(CashPvg.GridAdditionalCurrencyWidth);
			priceAdditionalCurrencyCol.Width = gridWidth.GetValueOrDefault(90);

			// A configured width of 0 hides the column, so its header is blanked as well.
			if (priceAdditionalCurrencyCol.Width == 0)
				priceAdditionalCurrencyCol.HeaderText = String.Empty;
			
			// In both layouts ArticleName stays at index 2, which ResizeGrid relies on. The
			// additional currency column appears only when CashShowArticleCode is set.
			receiptBodyStyle.GridColumnStyles.AddRange(
				profile.Parameters[CashPvg.CashShowArticleCode] ?
				new DataGridColumnStyle[] {
											  barCodeCol,
											  artCodeCol,
											  artName,
											  priceAdditionalCurrencyCol,
											  priceCol,
											  countCol,
											  unitNameCol,
											  costCol
										  } :
				new DataGridColumnStyle[] {
											  barCodeCol,
											  artCodeCol,
											  artName,
											  priceCol,
											  countCol,
											  unitNameCol,
											  costCol									  			  
										  });
			ResizeGrid();
		}

		private void UpdateReceiptBody()
		{
			CashProfile profile = CashProfile.GetUniqueInstance();
			artCodeLabel.Text = "";

			// A closed receipt binds an empty array instead of null, so BindingContext lookups
			// elsewhere still get a CurrencyManager with no rows.
			if (domainService.Slots.CurrentReceipt.IsOpen)
			{
				receiptBodyGrid.DataSource = domainService.Slots.CurrentReceipt.ReceiptItemsWithoutCancel;
				CurrencyManager cm = (CurrencyManager)this.BindingContext[receiptBodyGrid.DataSource];
				// Moves the selection to the receipt's current item. There is no break, so the
				// last matching row wins.
				for (int i=0; i<cm.List.Count; i++)
					if ((ReceiptItem)cm.List[i] == domainService.Slots.CurrentReceipt.CurrentReceiptItem)
						cm.Position = i;
			}
			else
				receiptBodyGrid.DataSource = new ReceiptItem[0];
		}

		private void ResizeGrid()
		{
			// when receipt body grid is empty - we don't need calc gird columns widths
			if (receiptBodyGrid.DataSource == null)
				return;
			// searching vscrollbar

			int vscrollWidth = 0;
			foreach (Control ctrl in receiptBodyGrid.Controls)
				if (ctrl is VScrollBar)
				{
					if (!ctrl.Visible)
						break;
					vscrollWidth = ctrl.Width;
					break;
				}

			int sumWidth = 0;
			// Example: grid 600 wide, columns summing to 530, visible scrollbar 17. ArticleName
			// then grows by 600 - 530 - 17 - 4 = 49. After that the sum fits exactly, so a
			// repeated call adds 0 until the grid size changes.
			foreach (DataGridColumnStyle style in receiptBodyStyle.GridColumnStyles)
				sumWidth += style.Width;

			
			receiptBodyStyle.GridColumnStyles[2].Width +=
				receiptBodyGrid.Width
				- sumWidth
				- vscrollWidth 				
				- 4;
		}
		#endregion

		private void Exit()
		{
			domainService.CloseAllMessageForm();
			ChildHide();
		}

		private void CancelReceiptItemOk()
		{
			CurrencyManager cm = (CurrencyManager)this.BindingContext[receiptBodyGrid.DataSource];
			// Position is -1 when the list has no rows.
			if (cm.Position == -1)
				return;
			ReceiptItem item = (ReceiptItem)cm.Current;

			// An item needing Si or Ukz with more than one unit in the receipt can only be
			// cancelled after its code was scanned or typed and matched this exact row through
			// findPos. Selecting the row by arrows, article code or barcode is not enough.
			if ((item.NeedSiEnter || item.NeedUkzEnter || item.NeedSiOrUkzEnter) && item.Receipt.GetReceiptItemsQty(item) > 1)
			{
				if (!findPos.HasValue || findPos.Value != cm.Position)
				{
					string msg = item.NeedSiEnter ? (item.NeedUkzEnter ? "СИ либо УКЗ" : "СИ") : "УКЗ";
					if (item.NeedSiOrUkzEnter)
					{
						if (!string.IsNullOrEmpty(item.Si))
						    msg = "СИ";
						else if (!string.IsNullOrEmpty(item.Ukz))
						    msg = "УКЗ";
					}
					domainService.ShowDomainMessage(domain.MessageType.Error, true, "Введите " + msg + " для данного товара!");
					return;
				}
			}
			try
			{
				// While this flag is set, deviceManager_ArticleMessage discards incoming messages,
				// so a scan cannot start a second cancellation. The finally block clears it even
				// if CancelReceiptItem throws.
				lock (_syncCancel)
					isStartCancel = true;
				domainService.CancelReceiptItem(item, false);
			}
			finally
			{
				lock (_syncCancel)
					isStartCancel = false;
			}
			// The form stays open when the domain did not cancel the item.
			if (item.IsCancel)
				Exit();			
		}

		private bool SelectReceiptItem(bool clear)
		{
			findPos = null;

			// An empty label counts as success, leaving the current row as it is.
			if (artCodeLabel.Text == "") 
				return true;
			CurrencyManager cm = (CurrencyManager)this.BindingContext[receiptBodyGrid.DataSource];
			for (int i=0; i<cm.List.Count; i++)
			{
				QuaneRen.MP2003.CashDesk.CashDeskSys.Domain.Receipt.ReceiptItem item = (QuaneRen.MP2003.CashDesk.CashDeskSys.Domain.Receipt.ReceiptItem)cm.List[i];
				// Code matches set findPos, which unlocks cancellation of marked items. If they
				// fail, the loop still falls through to the article code and barcode test below.
				if (item.NeedSiEnter || item.NeedUkzEnter)
				{
					if (item.NeedSiEnter && item.Si == artCodeLabel.Text)
					{
						cm.Position = i;
						if (clear)
							artCodeLabel.Text = "";
						findPos = cm.Position;
						break;
					}
					if (item.NeedUkzEnter && item.Ukz == artCodeLabel.Text)
					{
						cm.Position = i;
						if (clear)
							artCodeLabel.Text = "";
						findPos = cm.Position;
						break;
					}
				}
				else if (item.NeedSiOrUkzEnter)
				{
					if (!string.IsNullOrEmpty(item.Si) && item.Si == artCodeLabel.Text)
					{
						cm.Position = i;
						if (clear)
							artCodeLabel.Text = "";
						findPos = cm.Position;
						break;
					}
					if (!string.IsNullOrEmpty(item.Ukz) && item.Ukz == artCodeLabel.Text)
					{
						cm.Position = i;
						if (clear)
							artCodeLabel.Text = "";
						findPos = cm.Position;
						break;
					}
				}

				// Example: label "123" selects the first row whose ArticleCode is 123, when
				// Const.IsInteger accepts the text, or whose BarCode is "123". This path does not
				// set findPos.
				if ((Const.IsInteger(artCodeLabel.Text) && item.ArticleCode == int.Parse(artCodeLabel.Text)) || 
					item.BarCode == artCodeLabel.Text)
				{
					cm.Position = i;
					if (clear)
						artCodeLabel.Text = "";
					break;
				}
			}
			// The label is still non-empty only if no row matched, because every match clears it
			// when clear is true. Without clear this never fails.
			if (artCodeLabel.Text != "" & clear)
			{
				domainService.ShowDomainMessage(domain.MessageType.Error, true, GetString(1064));
				return false;
			}
			return true;
		}

		#region Windows form designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CancelReceiptItemForm));
			this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.receiptBodyGrid = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid();
			this.receiptBodyStyle = new System.Windows.Forms.DataGridTableStyle();
			this.label1 = new System.Windows.Forms.Label();
			this.artCodeLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel();
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
			this.captionPanel.SuspendLayout();
			this.infoPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.receiptBodyGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// captionLabel
			// 
			resources.ApplyResources(this.captionLabel, "captionLabel");
			// 
			// infoPanel
			// 
			this.infoPanel.Controls.Add(this.okButton);
			this.infoPanel.Controls.Add(this.escButton);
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
			// CancelReceiptItemForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.label1);
			this.Controls.Add(this.artCodeLabel);
			this.Controls.Add(this.receiptBodyGrid);
			this.Name = "CancelReceiptItemForm";
			this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.CancelReceiptItemForm_FormDeactivated);
			this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.CancelReceiptItemForm_FastKeyPressed);
			this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.CancelReceiptItemForm_ChildShowed);
			this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.CancelReceiptItemForm_FormActivated);
			this.Controls.SetChildIndex(this.captionPanel, 0);
			this.Controls.SetChildIndex(this.infoPanel, 0);
			this.Controls.SetChildIndex(this.bottomPanel, 0);
			this.Controls.SetChildIndex(this.receiptBodyGrid, 0);
			this.Controls.SetChildIndex(this.artCodeLabel, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
			this.captionPanel.ResumeLayout(false);
			this.infoPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.receiptBodyGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Events
		private void ArticleMessage(QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.StringMessageEventArgs e)
		{
			// A partial message extends the label and moves the selection live without clearing. A
			// complete message replaces the label, and if it matches a row, an immediate
			// cancellation is attempted.
			if (e.PieceOfMessage)
			{	
				artCodeLabel.AddString(e.Message);
				// searching selected index in grid
				SelectReceiptItem(false);
			}
			else
			{
				artCodeLabel.Text = e.Message;
				if (SelectReceiptItem(true))
					CancelReceiptItemOk();
			}
		}

		private delegate void ArticleMessageDelegate(QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.StringMessageEventArgs e);

		private void deviceManager_ArticleMessage(object sender, QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.StringMessageEventArgs e)
		{
			// Checked when the message arrives, not when the marshalled call later runs on the UI
			// thread.
			lock (_syncCancel)
				if (isStartCancel)
					return;
			ArticleMessageDelegate d = new ArticleMessageDelegate(this.ArticleMessage);
			// BeginInvoke queues ArticleMessage on the form's UI thread without waiting, so the
			// device thread is not blocked by grid or message box work.
			this.BeginInvoke(d, new object[] { e });
		}

		private void receiptBodyGrid_Resize(object sender, System.EventArgs e)
		{
			ResizeGrid();
		}

		private void receiptBodyGrid_VisibleChanged(object sender, System.EventArgs e)
		{
			ResizeGrid();
		}

		private void escButton_Click(object sender, System.EventArgs e)
		{
			Exit();
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{	
			CancelReceiptItemOk();
		}

		private void CancelReceiptItemForm_FormActivated(object sender, System.EventArgs e)
		{
			// Paired with the removal on deactivation. Removing with a new delegate instance works
			// because delegates compare equal by target and method.
			deviceManager.ArticleMessage += new QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.ArticleMessageEventHandler(deviceManager_ArticleMessage);		
		}

		private void CancelReceiptItemForm_FormDeactivated(object sender, System.EventArgs e)
		{
			deviceManager.ArticleMessage -= new QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.ArticleMessageEventHandler(deviceManager_ArticleMessage);
		}

		private void CancelReceiptItemForm_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e)
		{
			CashProfile profile = CashProfile.GetUniqueInstance();
			// article code search
			if (e.Key == profile.CashFastKeys[FastKeys.F2].Key)
			{
				e.IsCommit = true;
				// A failed search stops here. A successful one falls through, but only the later
				// branches that match the same key take effect.
				if (!SelectReceiptItem(true))
					return;
			}
			// article code delete
			if (e.Key == profile.CashFastKeys[FastKeys.F3].Key)
			{
				e.IsCommit = true;
				// When the label is already empty, the key falls through to the remaining checks.
				if (artCodeLabel.Text != "") 
				{
					artCodeLabel.Text = "";
					return;
				}
			}
			// prew item
			if (e.Key == profile.CashFastKeys[FastKeys.f9].Key)
			{
				CurrencyManager cm = (CurrencyManager)this.BindingContext[receiptBodyGrid.DataSource];
				// CurrencyManager clamps Position to the list bounds, so pressing this on the
				// first row leaves the selection there.
				cm.Position--;
				e.IsCommit = true;
				return;
			}
			// next item
			if (e.Key == profile.CashFastKeys[FastKeys.f8].Key)
			{
				CurrencyManager cm = (CurrencyManager)this.BindingContext[receiptBodyGrid.DataSource];
				cm.Position++;
				e.IsCommit = true;
				return;
			}
			// OK
			if (e.Key == profile.CashFastKeys[FastKeys.OK].Key)
			{
				CancelReceiptItemOk();
				e.IsCommit = true;
				return;
			}
			// cancel
			if (e.Key == profile.CashFastKeys[FastKeys.ESC].Key)
			{
				Exit();
				e.IsCommit = true;
				return;
			}
		}

		private void CancelReceiptItemForm_ChildShowed(object sender, System.EventArgs e)
		{
			// Init runs on every show, applying colours and fast keys before the receipt body is
			// rebound.
			Init();		
			UpdateReceiptBody();	
		}
		#endregion
	}
}
