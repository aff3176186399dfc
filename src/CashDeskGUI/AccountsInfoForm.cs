/*
 * Shows an array of account records in a read-only two-column grid of name and sum, with their
 * total in a label below it. Assigning AccountsInfo binds the array to the grid and recomputes the
 * total, and every grid resize stretches the first column to fill the spare width. When the form
 * is shown as a child, Init binds the buttons and fast keys. Previous and next keys move the
 * grid's current row, OK hides the form, and the print key or button hands the bound accounts and
 * Client to the domain service.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using QuaneRen.Globals.Units;
using QuaneRen.Globals.DataGridStyles;

using QuaneRen.Devices.BankTerminals;

using QuaneRen.MP2003.Globals.CashDesk;

using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public class AccountsInfoForm : DialogBoxBaseForm
	{
		#region Designer generated code
		private FlatButton okButton;
        private CashDataGrid terminalDataGrid;
		private DataGridTableStyle terminalStyle;
        private FlatButton printButton;
        protected System.Windows.Forms.Panel panel1;
        protected System.Windows.Forms.Label sumLabel;
        protected System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel4;
        protected System.Windows.Forms.Panel leftSumPanel;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof (AccountsInfoForm));
            this.okButton = new FlatButton();
            this.printButton = new FlatButton();
			this.terminalDataGrid = new CashDataGrid();
			this.terminalStyle = new System.Windows.Forms.DataGridTableStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.sumLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.leftSumPanel = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
			this.captionPanel.SuspendLayout();
			this.infoPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.terminalDataGrid)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
			// 
			// bottomBoxPanel
			// 
			resources.ApplyResources(this.bottomBoxPanel, "bottomBoxPanel");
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
			// topButtonPanel
			// 
			resources.ApplyResources(this.topButtonPanel, "topButtonPanel");
			// 
			// rightIndentPanel
			// 
			resources.ApplyResources(this.rightIndentPanel, "rightIndentPanel");
			// 
			// infoPanel
			// 
			this.infoPanel.Controls.Add(this.printButton);
			this.infoPanel.Controls.Add(this.okButton);
			resources.ApplyResources(this.infoPanel, "infoPanel");
			// 
			// okButton
			// 
			this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.Name = "okButton";
			this.okButton.TabStop = false;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // printButton
            // 
            this.printButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.printButton, "printButton");
            this.printButton.Name = "printButton";
            this.printButton.TabStop = false;
            this.printButton.Click += new System.EventHandler(escButton_Click);
            // 
			// terminalDataGrid
			// 
			this.terminalDataGrid.AllowNavigation = false;
			this.terminalDataGrid.AllowSorting = false;
			resources.ApplyResources(this.terminalDataGrid, "terminalDataGrid");
			this.terminalDataGrid.BackgroundColor = System.Drawing.Color.White;
			this.terminalDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.terminalDataGrid.CaptionVisible = false;
			this.terminalDataGrid.ColumnHeadersVisible = false;
			this.terminalDataGrid.DataMember = "";
			this.terminalDataGrid.FlatMode = true;
			this.terminalDataGrid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			this.terminalDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.terminalDataGrid.Name = "terminalDataGrid";
			this.terminalDataGrid.ParentRowsVisible = false;
			this.terminalDataGrid.ReadOnly = true;
			this.terminalDataGrid.RowHeadersVisible = false;
			this.terminalDataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																										  this.terminalStyle});
			this.terminalDataGrid.Resize += new System.EventHandler(this.terminalDataGrid_Resize);
			// 
			// terminalStyle
			// 
			this.terminalStyle.AllowSorting = false;
			this.terminalStyle.ColumnHeadersVisible = false;
			this.terminalStyle.DataGrid = this.terminalDataGrid;
			this.terminalStyle.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			this.terminalStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.terminalStyle.ReadOnly = true;
			this.terminalStyle.RowHeadersVisible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.sumLabel);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.leftSumPanel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // sumLabel
            // 
            resources.ApplyResources(this.sumLabel, "sumLabel");
            this.sumLabel.Name = "sumLabel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // leftSumPanel
            // 
            resources.ApplyResources(this.leftSumPanel, "leftSumPanel");
            this.leftSumPanel.Name = "leftSumPanel";
            // 
			// AccountsInfoForm
			// 
			resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.terminalDataGrid);
			this.Name = "AccountsInfoForm";
			this.FastKeyPressed += new CashDeskBaseForm.FastKeyPressedEventHandler(this.ChoiceBankTerminalForm_FastKeyPressed);
			this.ChildShowed += new ChildBaseForm.ChildShowedEventHandler(this.ChoiceBankTerminalForm_ChildShowed);
			this.Controls.SetChildIndex(this.terminalDataGrid, 0);
			this.Controls.SetChildIndex(this.panel1, 0);
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
			this.captionPanel.ResumeLayout(false);
			this.infoPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.terminalDataGrid)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private CashDeskSys.DeviceManager.BankTerminal bankTerminal;

		#region Constructor
		public AccountsInfoForm()
		{
			InitializeComponent();
            // InitGrid must run after InitializeComponent, because it fills terminalStyle and
            // measures terminalDataGrid, which are created there.
            InitGrid();
        }
		#endregion

		#region Private Methods
		private void Init()
		{
			InitFastButton(FastKeys.buttonPrevious, false);
			InitFastButton(FastKeys.buttonNext, false);
			InitFastButton(okButton, FastKeys.buttonOK, false);
			InitFastButton(printButton, FastKeys.buttonPrintChecks, false);
			RegisterFastKeys();
		}
		
		private void InitGrid()
		{
			// A DataGrid applies a table style to an array source only when MappingName equals the
			// array's type name, so this must match the AccountInfo[] assigned through
			// AccountsInfo.
			this.terminalStyle.MappingName = "AccountInfo[]";
			terminalStyle.GridColumnStyles.Clear();
			ColoredTextBoxColumn accountName=new ColoredTextBoxColumn();
            accountName.HeaderText = "";
            accountName.MappingName = "AccountName";
            accountName.ShowSelect = true;

            ColoredTextBoxColumn accountSumma = new ColoredTextBoxColumn();
			accountSumma.HeaderText = "";
            accountSumma.MappingName = "AccountSumma";
            accountSumma.ShowSelect = true;
            // Only the sum column gets a fixed width; ResizeGrid gives the name column whatever
            // width is left.
            accountSumma.Width = 150;
			terminalStyle.GridColumnStyles.AddRange(new DataGridColumnStyle[]{accountName,accountSumma});
			ResizeGrid();
		}

		/// <summary>
		/// Widens or narrows the first column so that all columns plus a visible vertical scroll
		/// bar fill the grid. For example, with a 500-pixel grid, columns of 100 and 150 and a
		/// 17-pixel scroll bar, the first column changes by 500-250-17-4 = 229 to 329.
		/// </summary>
		private void ResizeGrid()
		{
			// Получение ширины скролла
			int scrollWidth = 0;
			foreach(Control c in terminalDataGrid.Controls)
			{
				VScrollBar scroll=c as VScrollBar;
				if(scroll!=null)
				{
					// A hidden scroll bar takes no room, so scrollWidth stays 0 and the loop stops
					// at the first VScrollBar either way.
					if (!scroll.Visible)
						break;
					scrollWidth=scroll.Width;
					break;
				}
			}

			int colWidth=0;
			foreach(DataGridColumnStyle col in terminalStyle.GridColumnStyles)
				colWidth+=col.Width;
			// Расчитываем новую ширину
			terminalStyle.GridColumnStyles[0].Width += terminalDataGrid.Width-colWidth-scrollWidth-4;
		}
		#endregion

		#region Public Properties
        public CashDeskSys.Domain.Client Client
        {
            get
            {
                return client;
            }
            set
            {
                client = value;
            }
        }
        private CashDeskSys.Domain.Client client;

        /// <summary>
        /// Setting null clears the grid but leaves sumLabel showing the previous total.
        /// </summary>
        public QuaneRen.Devices.BankTerminals.AccountInfo[] AccountsInfo
        {
            set
            {
                this.terminalDataGrid.DataSource = value;
                
                if (value != null)
                {
                    // The total starts at zero and adds each AccountSumma, so an empty array shows
                    // a zero sum.
                    Money sum=new Money(0);
                    foreach(AccountInfo info in value)
                    {
                        sum+=info.AccountSumma;
                    }
                    sumLabel.Text = sum.ToString();
                }
            }
            get
            {
                return (QuaneRen.Devices.BankTerminals.AccountInfo[])this.terminalDataGrid.DataSource;
            }
        }
		#endregion

		#region PrivateMethods
		private void Print()
		{
			// Client is only whatever the caller assigned; if it was never set, null is passed on.
			domainService.PrintAccountsInfo(AccountsInfo,Client);
		}

		private void TerminalOK()
		{
			ChildHide();
		}
		#endregion

		#region EventHandlers
		private void terminalDataGrid_Resize(object sender, System.EventArgs e)
		{
			ResizeGrid();
		}
		private void okButton_Click(object sender, System.EventArgs e)
		{
			TerminalOK();
		}

		private void escButton_Click(object sender, System.EventArgs e)
		{
			Print();
		}

		private void ChoiceBankTerminalForm_ChildShowed(object sender, System.EventArgs e)
		{
			Init();
		}

		private void ChoiceBankTerminalForm_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e)
		{
			CashProfile prof = CashProfile.GetUniqueInstance();
			if(e.Key == prof.CashFastKeys[FastKeys.buttonPrevious].Key)
			{
				// The CurrencyManager for the bound array holds the grid's current row, so
				// changing Position moves the selection.
				CurrencyManager curMan = (CurrencyManager)
					this.BindingContext[this.terminalDataGrid.DataSource];
				--curMan.Position;
				// Setting IsCommit and returning stops checking the remaining keys for this press.
				e.IsCommit = true;
				return;
			}
			if(e.Key == prof.CashFastKeys[FastKeys.buttonNext].Key)
			{
				CurrencyManager curMan = (CurrencyManager)
					this.BindingContext[this.terminalDataGrid.DataSource];
				++curMan.Position;
				e.IsCommit = true;
				return;
			}
			if(e.Key == prof.CashFastKeys[FastKeys.buttonOK].Key)
			{
				TerminalOK();
				e.IsCommit = true;
				return;
			}
			if(e.Key == prof.CashFastKeys[FastKeys.buttonPrintChecks].Key)
			{
				Print();
				e.IsCommit = true;
				return;
			}
		}
		#endregion
	}
}
