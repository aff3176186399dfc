/*
 * Records a client cash withdrawal: the operator picks a reason from a grid bound to
 * domainService.ClientWithdrawReasons, enters a sum that arrives as device-manager SumEnterMessage
 * events, and confirms or cancels with on-screen buttons or fast keys. Init runs each time the
 * child form is shown and resets the fast keys, the grid and the blockCashIO guard. Confirming
 * calls domainService.CreateClientWithdraw with the sum, the selected reason and BankTerminal, and
 * hides the form when that call succeeds. Hiding the form, whether by success or by cancel, calls
 * domainService.CashIOEnded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    /// <summary>
    /// Summary description for ClientWIthdrawForm.
    /// </summary>
    public class ClientWithdrawForm : ChildBaseForm
    {
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton cashOutButton;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton cancelButton;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel moneyLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid reasonDataGrid;
        private System.Windows.Forms.DataGridTableStyle reasonStyle;
        protected QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton virtualKeyboard;

        /// <summary>
        /// Set just before CreateClientWithdraw so a repeated confirmation returns early; cleared
        /// again when the call fails or by the next Init, and left true after a success until the
        /// form is shown again.
        /// </summary>
        private bool blockCashIO;//блокировка при сохранении и печати, чтобы не пихал пальцем по клавиатуре несколько раз

        /// <summary>
        /// Passed unchanged to domainService.CreateClientWithdraw on confirmation.
        /// </summary>
        public QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.MPBankTerminalManager BankTerminal { get; set; }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientWithdrawForm));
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
            // captionPanel
            // 
            resources.ApplyResources(this.captionPanel, "captionPanel");
            this.infoPanel.Controls.Add(this.cancelButton);
            this.infoPanel.Controls.Add(this.cashOutButton);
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
            // ClientWithdrawForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.virtualKeyboard);
            this.Controls.Add(this.reasonDataGrid);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.moneyLabel);
            this.Name = "ClientWithdrawForm";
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
        #endregion

        public ClientWithdrawForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called on every ChildShowed, so every fast key, the block flag and the grid binding are
        /// rebuilt each time the form appears; InitGrid runs before DataSource is assigned so the
        /// column style already exists when the reasons are bound.
        /// </summary>
        private void Init()
        {
            ClearFastKeys();

            blockCashIO = false;

            cashOutButton.Visible = false;
            cancelButton.Visible = false;

            InitFastButton(FastKeys.ClientWithdrawUp, false);
            InitFastButton(FastKeys.ClientWithdrawDown, false);

            InitFastButton(cashOutButton, FastKeys.ClientWithdrawYes, false, false, true, true);
            cashOutButton.Visible = true;
            InitFastButton(cancelButton, FastKeys.ClientWithdrawNo, false, false, true, true);
            cancelButton.Visible = true;

            RegisterFastKeys();

            InitGrid();

            reasonDataGrid.DataSource = domainService.ClientWithdrawReasons;
        }

        private void InitGrid()
        {
            // A DataGrid matches a table style to an array source by the array type's name, so
            // this style applies only while the source is a TxtBinInfo array.
            reasonStyle.MappingName = typeof(TxtBinInfo[]).Name;

            // Init runs on every show, so existing columns are cleared first to avoid stacking
            // duplicate columns.
            reasonStyle.GridColumnStyles.Clear();

            QuaneRen.Globals.DataGridStyles.ColoredTextBoxColumn columnStyle1 = new QuaneRen.Globals.DataGridStyles.ColoredTextBoxColumn();
            columnStyle1.HeaderText = "";
            // The single column shows each reason's Text property.
            columnStyle1.MappingName = "Text";
            columnStyle1.ShowSelect = true;

            reasonStyle.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            columnStyle1});

            ResizeGrid();
        }

        private void ResizeGrid()
        {
            // Resize can fire before InitGrid has added the column, so an empty style is skipped.
            if (reasonStyle.GridColumnStyles.Count > 0)
            {
                // Stretches the single column to the grid width less 4 pixels, e.g. a 300-pixel
                // grid gives a 296-pixel column.
                reasonStyle.GridColumnStyles[0].Width = reasonDataGrid.Width - 4;
            }
        }

        private void Exit()
        {
            ChildHide();
        }

        private void CashOut()
        {
            // The flag check and the flag set happen inside one lock on domainService, so two
            // confirmations arriving together cannot both pass.
            lock (domainService)
            {
                if (blockCashIO)
                    return;

                // Fallback reason used when no row is current: id 0, class None, empty text.
                TxtBinInfo reasonInfo = new TxtBinInfo(0, TxtBinCls.None, 0, "");

                CurrencyManager cm = (CurrencyManager)this.BindingContext[reasonDataGrid.DataSource];
                // Position is -1 when the bound list has no current item, e.g. an empty reason
                // list.
                if (cm.Position != -1)
                {//если ничего не выбрано, то отбрасываем на ноль
                    reasonInfo = (TxtBinInfo)cm.Current;
                }

                // A zero sum does nothing and leaves the flag clear, so the operator can enter a
                // sum and confirm again.
                if (moneyLabel.MoneyValue != new Money(0))
                {
                    blockCashIO = true;

                    if (domainService.CreateClientWithdraw(moneyLabel.MoneyValue, reasonInfo, BankTerminal))
                    {
                        // Off the UI thread, Exit is queued with BeginInvoke, so it runs after
                        // this method has left the lock.
                        if (this.InvokeRequired)
                        {
                            this.BeginInvoke(new MethodInvoker(() => Exit()));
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

        private void CashOutInvoke()
        {
            // The delegate is invoked directly, so CashOut runs synchronously on the calling
            // thread.
            MethodInvoker del = new MethodInvoker(CashOut);
            del();
        }

        /// <summary>
        /// Compares the pressed key with the keys configured in the CashProfile singleton; setting
        /// IsCommit marks the key as handled by this form.
        /// </summary>
        private void CashIOForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
        {
            CashProfile profile = CashProfile.GetUniqueInstance();

            if (e.Key == profile.CashFastKeys[FastKeys.ClientWithdrawUp].Key)
            { //вверх по списку причин кассовых операций
                CurrencyManager cm = (CurrencyManager)this.BindingContext[reasonDataGrid.DataSource];
                // Moving the CurrencyManager position moves the grid's selected reason, and that
                // is the row CashOut reads.
                cm.Position--;
                e.IsCommit = true;
            }
            else if (e.Key == profile.CashFastKeys[FastKeys.ClientWithdrawDown].Key)
            { //вниз по списку причин кассовых операций
                CurrencyManager cm = (CurrencyManager)this.BindingContext[reasonDataGrid.DataSource];
                cm.Position++;
                e.IsCommit = true;
            }
            else if (e.Key == profile.CashFastKeys[FastKeys.ClientWithdrawYes].Key)
            { //подтверждение операции
                CashOutInvoke();
                e.IsCommit = true;
            }
            else if (e.Key == profile.CashFastKeys[FastKeys.ClientWithdrawNo].Key)
            { //отмена операции
                Exit();
                e.IsCommit = true;
            }
        }

        private void CashIOForm_FormActivated(object sender, EventArgs e)
        {
            // Sum input is subscribed only while the form is active; the matching removal on
            // deactivation uses an equal delegate (same target and method), so it removes this
            // subscription.
            deviceManager.SumEnterMessage += new SumEnterMessageEventHandler(deviceManager_SumEnterMessage);
        }

        private void CashIOForm_FormDeactivated(object sender, EventArgs e)
        {
            deviceManager.SumEnterMessage -= new SumEnterMessageEventHandler(deviceManager_SumEnterMessage);
        }

        private void CashIOForm_ChildShowed(object sender, EventArgs e)
        {
            Init();
        }

        /// <summary>
        /// A complete message first resets the sum to zero, while a message piece is appended to
        /// the sum already shown.
        /// </summary>
        private void SumEnterMessage(StringMessageEventArgs e)
        {
            if (!e.PieceOfMessage)
                moneyLabel.MoneyValue = new Money(0);
            moneyLabel.AddString(e.Message);
        }

        private delegate void SumEnterMessageDelegate(StringMessageEventArgs e);

        private void deviceManager_SumEnterMessage(object sender, StringMessageEventArgs e)
        {
            // Device events can arrive on a non-UI thread; Invoke blocks that thread until the
            // label has been updated on the UI thread.
            if (this.InvokeRequired)
            {
                SumEnterMessageDelegate del = new SumEnterMessageDelegate(this.SumEnterMessage);
                this.Invoke(del, new object[] { e });
            }
            else
            {
                SumEnterMessage(e);
            }
        }

        private void cashOutButton_Click(object sender, System.EventArgs e)
        {
            CashOutInvoke();
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            Exit();
        }

        private void reasonDataGrid_Resize(object sender, System.EventArgs e)
        {
            ResizeGrid();
        }

        private void CashIOForm_ChildHided(object sender, EventArgs e)
        {
            // Runs on every hide, including a cancel and a successful withdrawal.
            domainService.CashIOEnded();
        }

        private void virtualKeyboard_Click(object sender, EventArgs e)
        {
            // Opens the virtual money keyboard with the sum currently displayed.
            domainService.VirtualMoneyKeyboard(moneyLabel.MoneyValue);
        }
    }
}
