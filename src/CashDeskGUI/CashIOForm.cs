/*
 * A cash desk child form that records a cash-in or cash-out amount together with a chosen reason.
 * Each time the form is shown, Init reads the CashMode flags to decide which of the cash-in,
 * cash-out and cancel buttons and fast keys appear, sets the starting amount, and binds the reason
 * grid to domainService.CashIOReasons. While the form is active, the amount arrives through the
 * device manager's SumEnterMessage, and KP4 and KP5 move the reason selection. CashIn and CashOut
 * pass the amount, direction and reason to domainService.CashIO under a lock on domainService and
 * close the form on success. Hiding the form calls domainService.CashIOEnded.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.Globals.Units;
using QuaneRen.Globals.DataGridStyles;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public class CashIOForm : ChildBaseForm
    {
		private FlatButton cashOutButton;
        private FlatButton cancelButton;
		private MoneyLabel moneyLabel;
		private Label label1;
        private Label label2;
        private CashDataGrid reasonDataGrid;
        private FlatButton cashInButton;
        private DataGridTableStyle reasonStyle;
        protected FlatButton virtualKeyboard;

        /// <summary>
        /// Bit flags written through the set-only CashMode before the form is shown. Init tests
        /// each flag on its own, so several buttons can be enabled together.
        /// </summary>
        private CashIOMode cashIOMode;
        public CashIOMode CashMode
        {
            set
            {
                cashIOMode = value;
            }
        }

        /// <summary>
        /// Set while a CashIO call runs and left set after one succeeds, so a repeated button or
        /// key press is ignored. It is cleared by Init on the next show, or when CashIO returns
        /// false.
        /// </summary>
        private bool blockCashIO = false;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CashIOForm));
            this.cashInButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.cashOutButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.cancelButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.moneyLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.reasonDataGrid = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid();
            this.reasonStyle = new System.Windows.Forms.DataGridTableStyle();
            this.virtualKeyboard = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.reasonDataGrid)).BeginInit();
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
            // infoPanel
            // 
            this.infoPanel.Controls.Add(this.cancelButton);
            this.infoPanel.Controls.Add(this.cashOutButton);
            this.infoPanel.Controls.Add(this.cashInButton);
            // 
            // cashInButton
            // 
            this.cashInButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.cashInButton, "cashInButton");
            this.cashInButton.Name = "cashInButton";
            this.cashInButton.TabStop = false;
            this.cashInButton.Click += new System.EventHandler(this.cashInButton_Click);
            // 
            // cashOutButton
            // 
            this.cashOutButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.cashOutButton, "cashOutButton");
            this.cashOutButton.Name = "cashOutButton";
            this.cashOutButton.TabStop = false;
            this.cashOutButton.Click += new System.EventHandler(this.cashOutButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabStop = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // reasonDataGrid
            // 
            this.reasonDataGrid.AllowNavigation = false;
            this.reasonDataGrid.AllowSorting = false;
            resources.ApplyResources(this.reasonDataGrid, "reasonDataGrid");
            this.reasonDataGrid.BackgroundColor = System.Drawing.Color.White;
            this.reasonDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.reasonDataGrid.CaptionVisible = false;
            this.reasonDataGrid.ColumnHeadersVisible = false;
            this.reasonDataGrid.DataMember = "";
            this.reasonDataGrid.FlatMode = true;
            this.reasonDataGrid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.reasonDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.reasonDataGrid.Name = "reasonDataGrid";
            this.reasonDataGrid.ParentRowsVisible = false;
            this.reasonDataGrid.ReadOnly = true;
            this.reasonDataGrid.RowHeadersVisible = false;
            this.reasonDataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.reasonStyle});
            this.reasonDataGrid.Resize += new System.EventHandler(this.reasonDataGrid_Resize);
            // 
            // reasonStyle
            // 
            this.reasonStyle.AllowSorting = false;
            this.reasonStyle.ColumnHeadersVisible = false;
            this.reasonStyle.DataGrid = this.reasonDataGrid;
            this.reasonStyle.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.reasonStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.reasonStyle.ReadOnly = true;
            this.reasonStyle.RowHeadersVisible = false;
            resources.ApplyResources(this.reasonStyle, "reasonStyle");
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
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.virtualKeyboard);
            this.Controls.Add(this.reasonDataGrid);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.moneyLabel);
            this.Name = "CashIOForm";
            this.ChildHided += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildHideEventHandler(this.CashIOForm_ChildHided);
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.CashIOForm_ChildShowed);
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.CashIOForm_FastKeyPressed);
            this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.CashIOForm_FormActivated);
            this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.CashIOForm_FormDeactivated);
            this.Controls.SetChildIndex(this.captionPanel, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.moneyLabel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.reasonDataGrid, 0);
            this.Controls.SetChildIndex(this.virtualKeyboard, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.reasonDataGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #region Конструктор и инициализация
        public CashIOForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		private void Init()
        {
            // Runs on every show, so each time starts from cleared fast keys and hidden buttons
            // before the mode flags turn on only the requested ones.
            this.ClearFastKeys();
            blockCashIO = false;
            this.cashOutButton.Visible = false;
            this.cancelButton.Visible = false;
            this.cashInButton.Visible = false;
            // KP4 and KP5 get no button; CashIOForm_FastKeyPressed uses them to move the reason
            // selection up and down.
            this.InitFastButton(FastKeys.KP4, false);
            this.InitFastButton(FastKeys.KP5, false);
            if ((cashIOMode & CashIOMode.ONLY_CASH_OUT) != 0)
            {
                this.InitFastButton(this.cashOutButton, FastKeys.KP2, false, false, true, true);
                this.cashOutButton.Visible = true;
            }
            if ((cashIOMode & CashIOMode.ONLY_CANCEL) != 0)
            {
                this.InitFastButton(this.cancelButton, FastKeys.KP6, false, false, true, true);
                this.cancelButton.Visible = true;
            }
            if ((cashIOMode & CashIOMode.ONLY_CASH_IN) != 0)
            {
                this.InitFastButton(this.cashInButton, FastKeys.KP1, false, false, true, true);
                this.cashInButton.Visible = true;
            }
            // With KEEP_VALUE the amount starts at the domain's current sum in the cash box;
            // otherwise it starts at zero.
            if ((cashIOMode & CashIOMode.KEEP_VALUE) != 0)
            {
                moneyLabel.MoneyValue = domainService.SumInCashBox;
            }
            else
            {
                moneyLabel.MoneyValue = new Money(0);
            }

            RegisterFastKeys();

            InitGrid();
            // The data source is assigned after InitGrid has built the table style that will
            // render it.
            reasonDataGrid.DataSource = domainService.CashIOReasons;
        }
        private void InitGrid()
        {
            // DataGrid matches a table style to an array source by the array type's name, so this
            // style applies only if CashIOReasons is a TxtBinInfo array.
            reasonStyle.MappingName = typeof(TxtBinInfo[]).Name;
            // Clearing first keeps repeated shows from stacking duplicate columns.
            reasonStyle.GridColumnStyles.Clear();

            ColoredTextBoxColumn textColumn = new ColoredTextBoxColumn();
            
            textColumn.HeaderText = "";
            // The single column shows the Text property of each TxtBinInfo.
            textColumn.MappingName = "Text";
            textColumn.ShowSelect = true;

            reasonStyle.GridColumnStyles.AddRange(
                new System.Windows.Forms.DataGridColumnStyle[] { textColumn });

            ResizeGrid();
        }
        private void ResizeGrid()
        {
            if (reasonStyle.GridColumnStyles.Count > 0)
            {
                // The column fills the grid width minus 4 pixels and is recalculated on every grid
                // Resize. The count check covers resizes that happen before InitGrid has added the
                // column.
                reasonStyle.GridColumnStyles[0].Width = reasonDataGrid.Width - 4;
            }
        }
		#endregion

        #region Основная реализация
        private void Exit()
        {
            this.ChildHide();
        }

        private void CashOutInvoke()
        {
            // The delegate is called directly, so CashOut runs synchronously on the calling
            // thread.
            MethodInvoker cashOutMethod = new MethodInvoker(CashOut);

            cashOutMethod();
        }

        private void CashOut()
        {
            lock (domainService)
            {
                if (blockCashIO)
                {
                    return;
                }
                // Used as the reason when the grid has no current row (Position -1, for example an
                // empty reason list).
                TxtBinInfo txtBinInfo = new TxtBinInfo(0, 0, 0, "");

                CurrencyManager dataListManager = (CurrencyManager)this.BindingContext[reasonDataGrid.DataSource];

                if (dataListManager.Position != -1)
                {
                    txtBinInfo = (TxtBinInfo)dataListManager.Current;
                }

                // A zero amount does nothing and leaves the form open.
                if (moneyLabel.MoneyValue != new Money(0))
                {
                    blockCashIO = true;

                    if (domainService.CashIO(moneyLabel.MoneyValue,
                        CashIODirection.CASH_OUT, txtBinInfo))
                    {
                        // If this code runs off the UI thread, Exit is queued to the UI thread
                        // with BeginInvoke, because hiding touches controls.
                        if (InvokeRequired)
                        {
                            BeginInvoke(new MethodInvoker(delegate { Exit(); }));
                        }
                        else
                        {
                            Exit();
                        }
                    }
                    else
                    {
                        // A failed CashIO clears the block so the operator can retry.
                        blockCashIO = false;
                    }
                }
            }


        }

        private void CashInInvoke()
        {
            MethodInvoker cashInMethod = new MethodInvoker(CashIn);

            cashInMethod();
 
        }

        /// <summary>
        /// Same steps as CashOut, but with the CASH_IN direction.
        /// </summary>
        private void CashIn()
        {
            lock (domainService)
            {

                if (blockCashIO)
                {
                    return;
                }
                TxtBinInfo txtBinInfo = new TxtBinInfo(0, 0, 0, "");

                CurrencyManager dataListManager = (CurrencyManager)this.BindingContext[reasonDataGrid.DataSource];

                if (dataListManager.Position != -1)
                {
                    txtBinInfo = (TxtBinInfo)dataListManager.Current;
                }

                if (moneyLabel.MoneyValue != new Money(0))
                {
                    blockCashIO = true;

                    if (domainService.CashIO(moneyLabel.MoneyValue,
                        CashIODirection.CASH_IN, txtBinInfo))
                    {
                        if (InvokeRequired)
                        {
                            BeginInvoke(new MethodInvoker(delegate { Exit(); }));
                        }
                        else
                        {
                            Exit();
                        }
                    }
                    else
                    {
                        blockCashIO = false;
                    }
                }
            }
        }

        #endregion

        #region События формы
        private void CashIOForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
        {
            CashProfile cashProfile = CashProfile.GetUniqueInstance();
            // Each key is compared with the key the cash profile maps to that fast-key slot.
            if (e.Key == cashProfile.CashFastKeys[FastKeys.KP4].Key)
            {
                CurrencyManager dataListManager = (CurrencyManager)this.BindingContext[reasonDataGrid.DataSource];
                // CurrencyManager keeps Position within the list, so pressing KP4 on the first row
                // leaves the selection there.
                dataListManager.Position--;
                
                e.IsCommit = true;
            }
            else if (e.Key == cashProfile.CashFastKeys[FastKeys.KP5].Key)
            {
                CurrencyManager dataListManager = (CurrencyManager)this.BindingContext[reasonDataGrid.DataSource];
                dataListManager.Position++;

                e.IsCommit = true;
            }
            else if (e.Key == cashProfile.CashFastKeys[FastKeys.KP2].Key)
            {
                CashOutInvoke();

                e.IsCommit = true;
            }
            else if (e.Key == cashProfile.CashFastKeys[FastKeys.KP1].Key)
            {
                CashInInvoke();

                e.IsCommit = true;
            }
            else if (e.Key == cashProfile.CashFastKeys[FastKeys.KP6].Key)
            {
                Exit();

                e.IsCommit = true;
            }
        }

        private void CashIOForm_FormActivated(object sender, EventArgs e)
        {
            // Amount messages are taken only while the form is active. Removing a new delegate
            // instance on deactivation works because delegates compare equal by target and method.
            this.deviceManager.SumEnterMessage +=
                new DeviceManager.SumEnterMessageEventHandler(deviceManager_SumEnterMessage);
        }

        private void CashIOForm_FormDeactivated(object sender, EventArgs e)
        {
            this.deviceManager.SumEnterMessage -=
                new DeviceManager.SumEnterMessageEventHandler(deviceManager_SumEnterMessage);
        }

        private void CashIOForm_ChildShowed(object sender, EventArgs e)
        {
            Init();
        }

        private delegate void SumEnterMessageDelegate(DeviceManager.StringMessageEventArgs e);
        /// <summary>
        /// A message that is not a continuation (PieceOfMessage false) resets the amount to zero
        /// first. Pieces are appended with AddString, so one amount can arrive in several parts.
        /// </summary>
        private void SumEnterMessage(DeviceManager.StringMessageEventArgs e)
        {
            if (!e.PieceOfMessage)
            {
                moneyLabel.MoneyValue = new Money(0);
            }
            moneyLabel.AddString(e.Message);
        }

        private void deviceManager_SumEnterMessage(object sender, DeviceManager.StringMessageEventArgs e)
        {
            // Device events may arrive off the UI thread; Invoke runs the update synchronously on
            // it.
            if (this.InvokeRequired)
            {
                SumEnterMessageDelegate deleg = new SumEnterMessageDelegate(this.SumEnterMessage);

                this.Invoke(deleg, new object[] { e });
            }
            else
            {
                this.SumEnterMessage(e);
            }
        }

        private void cashInButton_Click(object sender, EventArgs e)
        {
            CashInInvoke();
        }

        private void cashOutButton_Click(object sender, EventArgs e)
        {
            CashOutInvoke();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Exit();
        }

        private void reasonDataGrid_Resize(object sender, EventArgs e)
        {
            ResizeGrid();
        }

        private void CashIOForm_ChildHided(object sender, EventArgs e)
        {
            // Raised on every hide, whether after a successful CashIO or a cancel.
            domainService.CashIOEnded();
        }

        private void virtualKeyboard_Click(object sender, EventArgs e)
        {
            // Hands the amount currently shown to the domain's virtual money keyboard.
            domainService.VirtualMoneyKeyboard(moneyLabel.MoneyValue);
        }
		#endregion
    }
}
