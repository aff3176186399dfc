/*
 * Lets the cashier enter a manual discount as a money amount, a percent or a price level picked
 * from a grid. Assigning DiscManualInputValue picks the mode, shows the matching panel and
 * preloads the values held in domainService.CurrentManualDiscount. When the form is shown, Init
 * registers the fast keys and builds the grid column. While the form is active, keyboard messages
 * from the device manager are passed to the UI thread and added to the visible label. OK writes
 * the entered value back into CurrentManualDiscount and submits it, and Escape cancels the manual
 * discount.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using QuaneRen.Globals.DataGridStyles;
using QuaneRen.Globals.Units;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.Globals.CashDesk.Domain;

using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public class ManualDiscountInputForm : ChildBaseForm
	{
		private FlatButton okButton;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel moneyPanel;
		private System.Windows.Forms.Panel percentPanel;
		private System.Windows.Forms.Panel prcLevelPanel;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel moneyLabel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.PercentLabel percentLabel;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid prcLevelDataGrid;
		private System.Windows.Forms.DataGridTableStyle prcLevelStyle;
		private FlatButton escButton;
		private FlatButton virtualKeyboardMoney;
		private FlatButton flatButton1;
		/// <summary>
		/// Set only through the DiscManualInputValue property and null until then. Init,
		/// KeyBoardMessage and DiscountInputOK dereference it, so the property must be assigned
		/// before the form is shown.
		/// </summary>
		private QuaneRen.MP2003.CashDesk.CashDeskSys.Domain.DiscManualInputValue discManualInputValue;
	
		public ManualDiscountInputForm()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManualDiscountInputForm));
			this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.moneyPanel = new System.Windows.Forms.Panel();
			this.virtualKeyboardMoney = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.label1 = new System.Windows.Forms.Label();
			this.moneyLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
			this.percentPanel = new System.Windows.Forms.Panel();
			this.flatButton1 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.percentLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.PercentLabel();
			this.label2 = new System.Windows.Forms.Label();
			this.prcLevelPanel = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.prcLevelDataGrid = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid();
			this.prcLevelStyle = new System.Windows.Forms.DataGridTableStyle();
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
			this.captionPanel.SuspendLayout();
			this.infoPanel.SuspendLayout();
			this.moneyPanel.SuspendLayout();
			this.percentPanel.SuspendLayout();
			this.prcLevelPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.prcLevelDataGrid)).BeginInit();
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
			// okButton
			// 
			this.infoPanel.Controls.Add(this.okButton);
			this.infoPanel.Controls.Add(this.escButton);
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
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			this.moneyPanel.Controls.Add(this.virtualKeyboardMoney);
			this.moneyPanel.Controls.Add(this.label1);
			this.moneyPanel.Controls.Add(this.moneyLabel);
			resources.ApplyResources(this.moneyPanel, "moneyPanel");
			this.moneyPanel.Name = "moneyPanel";
			// 
			// virtualKeyboardMoney
			// 
			resources.ApplyResources(this.virtualKeyboardMoney, "virtualKeyboardMoney");
			this.virtualKeyboardMoney.Cursor = System.Windows.Forms.Cursors.Hand;
			this.virtualKeyboardMoney.Name = "virtualKeyboardMoney";
			this.virtualKeyboardMoney.TabStop = false;
			this.virtualKeyboardMoney.UseVisualStyleBackColor = true;
			this.virtualKeyboardMoney.Click += new System.EventHandler(this.virtualKeyboardMoney_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// moneyLabel
			// 
			resources.ApplyResources(this.moneyLabel, "moneyLabel");
			this.moneyLabel.BackColor = System.Drawing.Color.White;
			this.moneyLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.moneyLabel.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("moneyLabel.MaxMoneyValue")));
			this.moneyLabel.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("moneyLabel.MoneyValue")));
			this.moneyLabel.Name = "moneyLabel";
			// 
			// percentPanel
			// 
			this.percentPanel.Controls.Add(this.flatButton1);
			this.percentPanel.Controls.Add(this.percentLabel);
			this.percentPanel.Controls.Add(this.label2);
			resources.ApplyResources(this.percentPanel, "percentPanel");
			this.percentPanel.Name = "percentPanel";
			// 
			// flatButton1
			// 
			resources.ApplyResources(this.flatButton1, "flatButton1");
			this.flatButton1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.flatButton1.Name = "flatButton1";
			this.flatButton1.TabStop = false;
			this.flatButton1.UseVisualStyleBackColor = true;
			this.flatButton1.Click += new System.EventHandler(this.virtualKeyboard_Click);
			// 
			// percentLabel
			// 
			resources.ApplyResources(this.percentLabel, "percentLabel");
			this.percentLabel.BackColor = System.Drawing.Color.White;
			this.percentLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.percentLabel.MaxPercentValue = ((QuaneRen.Globals.Units.Percent)(resources.GetObject("percentLabel.MaxPercentValue")));
			this.percentLabel.Name = "percentLabel";
			this.percentLabel.PercentValue = ((QuaneRen.Globals.Units.Percent)(resources.GetObject("percentLabel.PercentValue")));
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// prcLevelPanel
			// 
			this.prcLevelPanel.Controls.Add(this.label3);
			this.prcLevelPanel.Controls.Add(this.prcLevelDataGrid);
			resources.ApplyResources(this.prcLevelPanel, "prcLevelPanel");
			this.prcLevelPanel.Name = "prcLevelPanel";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// prcLevelDataGrid
			// 
			this.prcLevelDataGrid.AllowNavigation = false;
			this.prcLevelDataGrid.AllowSorting = false;
			resources.ApplyResources(this.prcLevelDataGrid, "prcLevelDataGrid");
			this.prcLevelDataGrid.BackgroundColor = System.Drawing.Color.White;
			this.prcLevelDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.prcLevelDataGrid.CaptionVisible = false;
			this.prcLevelDataGrid.ColumnHeadersVisible = false;
			this.prcLevelDataGrid.DataMember = "";
			this.prcLevelDataGrid.FlatMode = true;
			this.prcLevelDataGrid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			this.prcLevelDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.prcLevelDataGrid.Name = "prcLevelDataGrid";
			this.prcLevelDataGrid.ParentRowsVisible = false;
			this.prcLevelDataGrid.ReadOnly = true;
			this.prcLevelDataGrid.RowHeadersVisible = false;
			this.prcLevelDataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																										 this.prcLevelStyle});
			this.prcLevelDataGrid.Resize += new System.EventHandler(this.prcLevelDataGrid_Resize);
			// 
			// prcLevelStyle
			// 
			resources.ApplyResources(this.prcLevelStyle, "prcLevelStyle");
			this.prcLevelStyle.DataGrid = this.prcLevelDataGrid;
			// 
			// ManualDiscountInputForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.prcLevelPanel);
			this.Controls.Add(this.percentPanel);
			this.Controls.Add(this.moneyPanel);
			this.Controls.Add(this.panel1);
			this.Name = "ManualDiscountInputForm";
			this.FormDeactivated += new CashDeskBaseForm.FormDeactivatedEventHandler(this.ManualDiscountInputForm_FormDeactivated);
			this.FastKeyPressed += new CashDeskBaseForm.FastKeyPressedEventHandler(this.ManualDiscountInputForm_FastKeyPressed);
			this.ChildShowed += new ChildBaseForm.ChildShowedEventHandler(this.ManualDiscountInputForm_ChildShowed);
			this.FormActivated += new CashDeskBaseForm.FormActivatedEventHandler(this.ManualDiscountInputForm_FormActivated);
			this.Controls.SetChildIndex(this.panel1, 0);
			this.Controls.SetChildIndex(this.moneyPanel, 0);
			this.Controls.SetChildIndex(this.percentPanel, 0);
			this.Controls.SetChildIndex(this.prcLevelPanel, 0);
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
			this.captionPanel.ResumeLayout(false);
			this.infoPanel.ResumeLayout(false);
			this.moneyPanel.ResumeLayout(false);
			this.percentPanel.ResumeLayout(false);
			this.prcLevelPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.prcLevelDataGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region My methods

		/// <summary>
		/// Unregisters first so that each showing starts from a fresh key set. F3 and F4 are
		/// registered only in PriceLevel mode, where FastKeyPressed uses them to move the grid
		/// selection.
		/// </summary>
		private void Init()
		{
			UnRegisterFastKeys();
			if (DiscManualInputValue.InputType == DiscountInputType.PriceLevel)
			{
				InitFastButton(FastKeys.Key_F3, false);
				InitFastButton(FastKeys.Key_F4, false);
			}
			
			InitFastButton(okButton, FastKeys.Key_F1, 
				false, false, true, true);
			InitFastButton(escButton, FastKeys.Key_F2, false, false, true, true);

		
			RegisterFastKeys();

			InitGrid();
		}
		
		

		private void InitGrid()
		{
			// For an array data source the DataGrid uses the table style whose MappingName is the
			// element type name plus "[]". This style therefore applies only when PriceLevelValues
			// is a PriceLevel array.
			prcLevelStyle.MappingName = "PriceLevel[]";
			// Cleared so that showing the form again does not add a second column.
			prcLevelStyle.GridColumnStyles.Clear();
			ColoredTextBoxColumn tbcs = new ColoredTextBoxColumn();
			tbcs.HeaderText =  "";
			tbcs.MappingName = "PriceLevelName";
			tbcs.ShowSelect = true;
			prcLevelStyle.GridColumnStyles.AddRange(new DataGridColumnStyle[]{tbcs});
			ResizeGrid();
		}
		
		private void ResizeGrid()
		{
			// The count check matters because Resize can fire during InitializeComponent, before
			// InitGrid has added the column. For example, a grid 200 pixels wide gets a 196-pixel
			// column.
			if (prcLevelStyle.GridColumnStyles.Count>0)
				prcLevelStyle.GridColumnStyles[0].Width = prcLevelDataGrid.Width - 4;
		}


		/// <summary>
		/// Binds the price levels and then searches them one by one for the id stored in the
		/// current discount. If nothing matches, or there is no current discount, the selection
		/// stays where binding put it.
		/// </summary>
		private void InitPriceLevelGrid()
		{
			// привязка источника данных
			prcLevelDataGrid.DataSource = discManualInputValue.PriceLevelValues;
			// установка начального каретки
			CurrencyManager cm = (CurrencyManager)BindingContext[prcLevelDataGrid.DataSource];
			for (int i=0; i < cm.List.Count; i++)
			{
				if (domainService.CurrentManualDiscount != null)
				{
					if (((DiscManualInputValue.PriceLevel)cm.List[i]).PriceLevelId == 
						domainService.CurrentManualDiscount.ManualPriceLevel)
					{
						cm.Position = i;
						break;
					}
				}
			}
		}



		#endregion
		#region Properties
		public DiscManualInputValue DiscManualInputValue
		{
			get
			{
				return discManualInputValue;
			}
			set
			{
				// Every panel is hidden first so that only one input panel ends up visible. panel1
				// stays visible in every mode except PriceLevel. An unlisted input type leaves
				// only panel1 showing.
				discManualInputValue = value;
				moneyPanel.Visible = false;
				percentPanel.Visible = false;
				prcLevelPanel.Visible = false;
				panel1.Visible = true;

				switch (discManualInputValue.InputType)
				{
					case DiscountInputType.Money:
					case DiscountInputType.Choice:
					case DiscountInputType.MoneyExtended:
						// деньги
						moneyPanel.Visible = true;

						moneyLabel.MaxMoneyValue = discManualInputValue.MaxMoney;
						// Reads CurrentManualDiscount without a null check, so money and percent
						// modes need an existing current discount.
						moneyLabel.MoneyValue = domainService.CurrentManualDiscount.ManualMoney;
						break;
					case DiscountInputType.Percent:
						// простой процент
						percentPanel.Visible = true;
						
						percentLabel.MaxPercentValue = 
							discManualInputValue.MaxPercent;
						percentLabel.PercentValue = 
							domainService.CurrentManualDiscount.ManualPercent;
						break;
					case DiscountInputType.PriceLevel:
						// ценовые уровни
						panel1.Visible = false;
						prcLevelPanel.Visible = true;
						InitPriceLevelGrid();
						break;
				}
			}
		}

		#endregion
		#region Actions
		private void Exit()
		{
			domainService.CancelManualDiscount();
		}

		/// <summary>
		/// Stores the mode on the current discount and copies only the matching field: money for
		/// the three money modes, percent for Percent, and the selected id for PriceLevel. The same
		/// object is then handed to SetManualDiscountInput.
		/// </summary>
		private void DiscountInputOK()
		{
			switch (discManualInputValue.InputType)
			{
				case DiscountInputType.MoneyExtended:
					domainService.CurrentManualDiscount.ManualInputType = 
						DiscountInputType.MoneyExtended;
					domainService.CurrentManualDiscount.ManualMoney = 
						moneyLabel.MoneyValue;
					break;
				case DiscountInputType.Money:
					domainService.CurrentManualDiscount.ManualInputType = 
						DiscountInputType.Money;
					domainService.CurrentManualDiscount.ManualMoney = 
						moneyLabel.MoneyValue;
					break;
				case DiscountInputType.Choice:
					domainService.CurrentManualDiscount.ManualInputType = 
						DiscountInputType.Choice;
					domainService.CurrentManualDiscount.ManualMoney = 
						moneyLabel.MoneyValue;
					break;
				case DiscountInputType.Percent:
					domainService.CurrentManualDiscount.ManualInputType = 
						DiscountInputType.Percent;

					domainService.CurrentManualDiscount.ManualPercent = 
						percentLabel.PercentValue;
					break;
				case DiscountInputType.PriceLevel:
					domainService.CurrentManualDiscount.ManualInputType = 
						DiscountInputType.PriceLevel;
                    CurrencyManager cm = (CurrencyManager)BindingContext[prcLevelDataGrid.DataSource];
					// Position is -1 when the bound list is empty, and in that case
					// ManualPriceLevel keeps its earlier value.
					if (cm.Position!=-1)
						domainService.CurrentManualDiscount.ManualPriceLevel = 
							((DiscManualInputValue.PriceLevel)cm.Current).PriceLevelId;
					break;
			}
			domainService.SetManualDiscountInput(
				domainService.CurrentManualDiscount);		
		}
		#endregion
		#region Form handles

		private void okButton_Click(object sender, System.EventArgs e)
		{
			DiscountInputOK();
		}

		private void escButton_Click(object sender, System.EventArgs e)
		{
			Exit();
		}

		private void ManualDiscountInputForm_ChildShowed(object sender, System.EventArgs e)
		{
			Init();
		}

		private void ManualDiscountInputForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
			// Keys are compared with the codes configured in CashProfile, not fixed key values.
			// Setting IsCommit marks the key as handled by this form.
			CashProfile cp = CashProfile.GetUniqueInstance();
			// ввод скидки (ок)
			if (e.Key == cp.CashFastKeys[FastKeys.Key_F1].Key)
			{
				DiscountInputOK();
				e.IsCommit = true;
				return;
			}
			// выход
			if (e.Key == cp.CashFastKeys[FastKeys.Key_F2].Key)
			{
				Exit();
				e.IsCommit = true;
				return;
			}

			// вверх по выбору ценового уровня
			if (e.Key == cp.CashFastKeys[FastKeys.Key_F4].Key)
			{
				// DataSource is set only in PriceLevel mode, so these keys do nothing elsewhere.
				// CurrencyManager keeps Position within the list, so pressing F4 on the first row
				// leaves the selection there.
				if (prcLevelDataGrid.DataSource!=null)
				{
					CurrencyManager cm = (CurrencyManager)BindingContext[prcLevelDataGrid.DataSource];
					cm.Position--;
				}
				e.IsCommit = true;
				return;
			}
			// вниз по выбору ценового уровня
			if (e.Key == cp.CashFastKeys[FastKeys.Key_F3].Key)
			{
				if (prcLevelDataGrid.DataSource!=null)
				{
					CurrencyManager cm = (CurrencyManager)BindingContext[prcLevelDataGrid.DataSource];
					cm.Position++;
				}
				e.IsCommit = true;
				return;
			}
		}

		private delegate void KeyBoardMessageDelegate(StringMessageEventArgs e);
		/// <summary>
		/// Device events may arrive on another thread. Invoke runs KeyBoardMessage on the UI thread
		/// and waits for it to finish.
		/// </summary>
		private void deviceManager_KeyBoardMessage(object sender, StringMessageEventArgs e)
		{
			if (InvokeRequired)
			{
				KeyBoardMessageDelegate kbmd = new KeyBoardMessageDelegate(KeyBoardMessage);
				Invoke(kbmd, new object[]{e});
			}
			else
			{
				KeyBoardMessage(e);
			}
		}

		/// <summary>
		/// A message with PieceOfMessage false first resets the value to zero and so replaces the
		/// old entry. A piece is added to what is already shown. For example, with 5 shown, the
		/// piece "2" is added to 5, while the full message "12" starts from 0. PriceLevel mode
		/// ignores keyboard input.
		/// </summary>
		private void KeyBoardMessage(StringMessageEventArgs e)
		{
			switch (discManualInputValue.InputType)
			{
				case DiscountInputType.Money:
				case DiscountInputType.Choice:
				case DiscountInputType.MoneyExtended:
					// деньги
					if (!e.PieceOfMessage)
					{
						moneyLabel.MoneyValue = new Money(0);
					}
					moneyLabel.AddString(e.Message);
					break;
				case DiscountInputType.Percent:
					// простой процент
					if (!e.PieceOfMessage)
					{
						percentLabel.PercentValue = new Percent(0);
					}
					percentLabel.AddString(e.Message);
					break;
			}
		}

		private void ManualDiscountInputForm_FormActivated(object sender, System.EventArgs e)
		{
			// The subscription lasts only while the form is active, so an inactive form receives
			// no device input.
			deviceManager.KeyBoardMessage += new KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
		}

		private void ManualDiscountInputForm_FormDeactivated(object sender, System.EventArgs e)
		{
			// Removing works with a new delegate instance because delegates with the same target
			// and method compare equal.
			deviceManager.KeyBoardMessage -= new KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
		}

		private void prcLevelDataGrid_Resize(object sender, System.EventArgs e)
		{
			ResizeGrid();
		}

		private void virtualKeyboard_Click(object sender, System.EventArgs e)
		{
			// Opens the number keyboard starting from 0; this handler does not read its result.
			domainService.VirtualNumberKeyboard(0);
		}

		private void virtualKeyboardMoney_Click(object sender, System.EventArgs e)
		{
			// Opens the money keyboard starting from zero money.
			domainService.VirtualMoneyKeyboard(new Money(0));
            
		}
		#endregion
		
		
	}
}
