/*
 * Collects payment of a fixed sum as a cash-desk dialog with one entry panel per currency (BYN and
 * BYR). The sum is set in the constructor, and IsOk and AllEnterSumm expose the outcome. Each
 * Enter press, by button or fast key, adds the amount typed in the selected panel to the received
 * totals, or to the change totals once the sum is overpaid. RefreshData then recomputes the
 * remainder, locks each panel already used in that direction and moves the selection if needed.
 * Typed digits arrive through device-manager keyboard events only while the form is active, and
 * the dialog closes with success when the remainder reaches exactly zero.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.Globals.Forms;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.Globals.Units;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    public partial class EnterTwoCurrencyPaymentForm : DialogBoxBaseForm
    {
        /// <summary>
        /// Lets keyboard events raised off the UI thread be marshalled through Invoke to
        /// KeyBoardMessage.
        /// </summary>
        private delegate void KeyBoardMessageDelegate(StringMessageEventArgs e);

        System.Windows.Forms.Panel panel9;
        QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton cancelButton;
        System.Windows.Forms.Panel currencyPanelByn;
        /// <summary>
        /// Opens the virtual decimal keyboard with this panel's MinMoney and DecimalPlace; the BYR
        /// panel has its own button wired to the same handler.
        /// </summary>
        protected QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton virtualKeyboardByn;
        /// <summary>
        /// Receipt labels hold the amount being typed for a currency; rest labels show what is
        /// still due or owed in that currency.
        /// </summary>
        private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel receiptSumLabelByn;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel restSumLabelByn;
        private System.Windows.Forms.PictureBox currencyPictureByn;
        private System.Windows.Forms.Label currencyInfoLabelByn;
        private System.Windows.Forms.Panel panel1;        
        private System.Windows.Forms.Label label1;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel receiptSumLabelByr;
        private System.Windows.Forms.Label labelSum;
        private System.Windows.Forms.Panel currencyPanelByr;
        protected QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton virtualKeyboardByr;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel restSumLabelByr;
        private System.Windows.Forms.PictureBox currencyPictureByr;
        private System.Windows.Forms.Label currencyInfoLabelByr;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton enterButton;
        private System.Windows.Forms.Label labelToPayment;

        /// <summary>
        /// Running totals in each currency's own units: BYR values are kept undivided and only
        /// scaled by 10000 when combined with BYN.
        /// </summary>
        private decimal enterSumByn = decimal.Zero;
        private decimal enterSumByr = decimal.Zero;
        /// <summary>
        /// Change handed back, accumulated only while the remaining sum is negative (overpaid).
        /// </summary>
        private decimal enterDeliverySumByn = decimal.Zero;
        private decimal enterDeliverySumByr = decimal.Zero;

        private readonly decimal _sumToPayment;

        /// <summary>
        /// Panel that receives typed input and Enter; null until the first SelectPanel call.
        /// </summary>
        private Panel _currentPanel;

        private bool _isOk;

        /// <summary>
        /// BYN labels use two decimal places and BYR labels none with MinMoney 100; every child of
        /// both currency panels routes MouseDown to form_MouseDown so clicking anywhere inside
        /// selects that panel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnterTwoCurrencyPaymentForm));
            this.panel9 = new System.Windows.Forms.Panel();
            this.currencyPanelByn = new System.Windows.Forms.Panel();
            this.virtualKeyboardByn = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.receiptSumLabelByn = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
            this.restSumLabelByn = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
            this.currencyPictureByn = new System.Windows.Forms.PictureBox();
            this.currencyInfoLabelByn = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelToPayment = new System.Windows.Forms.Label();
            this.labelSum = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.currencyPanelByr = new System.Windows.Forms.Panel();
            this.virtualKeyboardByr = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.receiptSumLabelByr = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
            this.restSumLabelByr = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
            this.currencyPictureByr = new System.Windows.Forms.PictureBox();
            this.currencyInfoLabelByr = new System.Windows.Forms.Label();
            this.cancelButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.enterButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.currencyPanelByn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currencyPictureByn)).BeginInit();
            this.panel1.SuspendLayout();
            this.currencyPanelByr.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currencyPictureByr)).BeginInit();
            this.SuspendLayout();
            // 
            // bottomBoxPanel
            // 
            resources.ApplyResources(this.bottomBoxPanel, "bottomBoxPanel");
            // 
            // levelIcon
            // 
            resources.ApplyResources(this.levelIcon, "levelIcon");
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
            this.topButtonPanel.BackColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.topButtonPanel, "topButtonPanel");
            // 
            // rightIndentPanel
            // 
            resources.ApplyResources(this.rightIndentPanel, "rightIndentPanel");
            // 
            // infoPanel
            // 
            resources.ApplyResources(this.infoPanel, "infoPanel");
            // 
            // panel9
            // 
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.Name = "panel9";
            // 
            // currencyPanelByn
            // 
            resources.ApplyResources(this.currencyPanelByn, "currencyPanelByn");
            this.currencyPanelByn.Controls.Add(this.virtualKeyboardByn);
            this.currencyPanelByn.Controls.Add(this.receiptSumLabelByn);
            this.currencyPanelByn.Controls.Add(this.restSumLabelByn);
            this.currencyPanelByn.Controls.Add(this.currencyPictureByn);
            this.currencyPanelByn.Controls.Add(this.currencyInfoLabelByn);
            this.currencyPanelByn.Name = "currencyPanelByn";
            this.currencyPanelByn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // virtualKeyboardByn
            // 
            this.virtualKeyboardByn.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.virtualKeyboardByn, "virtualKeyboardByn");
            this.virtualKeyboardByn.Name = "virtualKeyboardByn";
            this.virtualKeyboardByn.TabStop = false;
            this.virtualKeyboardByn.UseVisualStyleBackColor = true;
            this.virtualKeyboardByn.Click += new System.EventHandler(this.virtualKeyboard_Click);
            this.virtualKeyboardByn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // receiptSumLabelByn
            // 
            this.receiptSumLabelByn.BackColor = System.Drawing.Color.White;
            this.receiptSumLabelByn.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.receiptSumLabelByn.DecimalPlace = 2;
            this.receiptSumLabelByn.DecimalValue = new decimal(new int[] {
            0,
            0,
            0,
            131072});
            resources.ApplyResources(this.receiptSumLabelByn, "receiptSumLabelByn");
            this.receiptSumLabelByn.MinMoney = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.receiptSumLabelByn.Name = "receiptSumLabelByn";
            this.receiptSumLabelByn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // restSumLabelByn
            // 
            this.restSumLabelByn.BackColor = System.Drawing.Color.Transparent;
            this.restSumLabelByn.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.restSumLabelByn.DecimalPlace = 2;
            this.restSumLabelByn.DecimalValue = new decimal(new int[] {
            0,
            0,
            0,
            131072});
            resources.ApplyResources(this.restSumLabelByn, "restSumLabelByn");
            this.restSumLabelByn.IsBlockSum = true;
            this.restSumLabelByn.MinMoney = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.restSumLabelByn.Name = "restSumLabelByn";
            this.restSumLabelByn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyPictureByn
            // 
            resources.ApplyResources(this.currencyPictureByn, "currencyPictureByn");
            this.currencyPictureByn.Name = "currencyPictureByn";
            this.currencyPictureByn.TabStop = false;
            this.currencyPictureByn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyInfoLabelByn
            // 
            resources.ApplyResources(this.currencyInfoLabelByn, "currencyInfoLabelByn");
            this.currencyInfoLabelByn.Name = "currencyInfoLabelByn";
            this.currencyInfoLabelByn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.labelToPayment);
            this.panel1.Controls.Add(this.labelSum);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Name = "panel1";
            // 
            // labelToPayment
            // 
            resources.ApplyResources(this.labelToPayment, "labelToPayment");
            this.labelToPayment.Name = "labelToPayment";
            // 
            // labelSum
            // 
            resources.ApplyResources(this.labelSum, "labelSum");
            this.labelSum.Name = "labelSum";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // currencyPanelByr
            // 
            resources.ApplyResources(this.currencyPanelByr, "currencyPanelByr");
            this.currencyPanelByr.Controls.Add(this.virtualKeyboardByr);
            this.currencyPanelByr.Controls.Add(this.receiptSumLabelByr);
            this.currencyPanelByr.Controls.Add(this.restSumLabelByr);
            this.currencyPanelByr.Controls.Add(this.currencyPictureByr);
            this.currencyPanelByr.Controls.Add(this.currencyInfoLabelByr);
            this.currencyPanelByr.Name = "currencyPanelByr";
            this.currencyPanelByr.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // virtualKeyboardByr
            // 
            this.virtualKeyboardByr.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.virtualKeyboardByr, "virtualKeyboardByr");
            this.virtualKeyboardByr.Name = "virtualKeyboardByr";
            this.virtualKeyboardByr.TabStop = false;
            this.virtualKeyboardByr.UseVisualStyleBackColor = true;
            this.virtualKeyboardByr.Click += new System.EventHandler(this.virtualKeyboard_Click);
            this.virtualKeyboardByr.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // receiptSumLabelByr
            // 
            this.receiptSumLabelByr.BackColor = System.Drawing.Color.White;
            this.receiptSumLabelByr.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.receiptSumLabelByr.DecimalPlace = 0;
            this.receiptSumLabelByr.DecimalValue = new decimal(new int[] {
            0,
            0,
            0,
            131072});
            resources.ApplyResources(this.receiptSumLabelByr, "receiptSumLabelByr");
            this.receiptSumLabelByr.MinMoney = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.receiptSumLabelByr.Name = "receiptSumLabelByr";
            this.receiptSumLabelByr.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // restSumLabelByr
            // 
            this.restSumLabelByr.BackColor = System.Drawing.Color.Transparent;
            this.restSumLabelByr.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.restSumLabelByr.DecimalPlace = 0;
            this.restSumLabelByr.DecimalValue = new decimal(new int[] {
            0,
            0,
            0,
            131072});
            resources.ApplyResources(this.restSumLabelByr, "restSumLabelByr");
            this.restSumLabelByr.IsBlockSum = true;
            this.restSumLabelByr.MinMoney = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.restSumLabelByr.Name = "restSumLabelByr";
            this.restSumLabelByr.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyPictureByr
            // 
            resources.ApplyResources(this.currencyPictureByr, "currencyPictureByr");
            this.currencyPictureByr.Name = "currencyPictureByr";
            this.currencyPictureByr.TabStop = false;
            this.currencyPictureByr.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyInfoLabelByr
            // 
            resources.ApplyResources(this.currencyInfoLabelByr, "currencyInfoLabelByr");
            this.currencyInfoLabelByr.Name = "currencyInfoLabelByr";
            this.currencyInfoLabelByr.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabStop = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // enterButton
            // 
            resources.ApplyResources(this.enterButton, "enterButton");
            this.enterButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.enterButton.Name = "enterButton";
            this.enterButton.TabStop = false;
            this.enterButton.Click += new System.EventHandler(this.enterButton_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.enterButton);
            this.Controls.Add(this.currencyPanelByr);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.currencyPanelByn);
            this.Controls.Add(this.cancelButton);
            this.Name = "EnterTwoCurrencyPaymentForm";
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.Form_ChildShowed);
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.Form_FastKeyPressed);
            this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.Form_FormActivated);
            this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.Form_FormDeactivated);
            this.Controls.SetChildIndex(this.bottomBoxPanel, 0);
            this.Controls.SetChildIndex(this.captionPanel, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            this.Controls.SetChildIndex(this.currencyPanelByn, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.currencyPanelByr, 0);
            this.Controls.SetChildIndex(this.enterButton, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.currencyPanelByn.ResumeLayout(false);
            this.currencyPanelByn.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currencyPictureByn)).EndInit();
            this.panel1.ResumeLayout(false);
            this.currencyPanelByr.ResumeLayout(false);
            this.currencyPanelByr.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currencyPictureByr)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Remaining sum in BYN: positive means still to collect, negative means change owed.
        /// </summary>
        private decimal CurentSumToPayment
        {
            get
            {
                decimal curentSumToPayment = _sumToPayment;

                // BYR amounts are divided by 10000 and passed through Money.RoundDecimal with 0.01
                // before mixing with BYN. Example: sum 25.00, 10 BYN and 50000 BYR received gives
                // 25 - 10 - 5 = 10.
                curentSumToPayment = curentSumToPayment - this.enterSumByn - Money.RoundDecimal(this.enterSumByr / 10000, 0.01M);
                // Change already handed back reduces the overpayment again, so paying 20 on 10 and
                // returning 10 brings the result back to 0.
                curentSumToPayment = curentSumToPayment + this.enterDeliverySumByn + Money.RoundDecimal(this.enterDeliverySumByr / 10000, 0.01M);

                return curentSumToPayment;
            }
        }

        /// <summary>
        /// Total received in BYN terms, with BYR scaled as in CurentSumToPayment; change given back
        /// is not subtracted here.
        /// </summary>
        public decimal AllEnterSumm
        {
            get { return this.enterSumByn + Money.RoundDecimal(this.enterSumByr / 10000, 0.01M); }
        }

        private bool isFirstEnter = true;
        private bool _isSelect = true;
        /// <summary>
        /// Only builds the controls and stores the sum; fast keys, labels and the panel selection
        /// are set up later in Init when the form is shown.
        /// </summary>
        public EnterTwoCurrencyPaymentForm(decimal sumToPayment)
        {
            this.InitializeComponent();
            this.topButtonPanel.Visible = false;

            this._sumToPayment = sumToPayment;
        }

        /// <summary>
        /// Runs on every ChildShowed, so entered totals survive a re-show while _isOk is reset to
        /// false. RefreshData runs before any panel is selected, so its panel-switching block is
        /// skipped and the BYN panel is then selected explicitly.
        /// </summary>
        private void Init()
        {

            this.InitFastButton(this.cancelButton, FastKeys.CancelKey, false, false, true, true);
            this.InitFastButton(this.enterButton, FastKeys.EnterSumKey, false, false, true, true);

            this.InitFastButton(FastKeys.PreviousPanelKey, false);
            this.InitFastButton(FastKeys.NextPanelKey, false);
            this.InitFastButton(FastKeys.OpenCashBoxKey, true);

            this.RegisterFastKeys();

            this._isOk = false;

            this.RefreshPaymentForm();

            this.SelectPanel(this.currencyPanelByn);
        }

        /// <summary>
        /// Only two panels exist, so "next" moves from BYN to BYR and does nothing otherwise;
        /// SelectPanel silently refuses a disabled target.
        /// </summary>
        private void NextPanel()
        {
            if (this._currentPanel == this.currencyPanelByn)
            {
               this.SelectPanel(this.currencyPanelByr);
            }
        }

        private void PreviousPanel()
        {
            if (this._currentPanel == this.currencyPanelByr)
            {
                this.SelectPanel(this.currencyPanelByn);
            }
        }

        /// <summary>
        /// Disabled panels are ignored and leave _currentPanel unchanged. Styles are reset on both
        /// panels before the chosen one is bolded, so only one panel ever looks active.
        /// </summary>
        private void SelectPanel(Panel panel)
        {
            if (!panel.Enabled)
            {
                return;
            }
            this._currentPanel = panel;

            this.currencyInfoLabelByn.Font = new Font(this.currencyInfoLabelByn.Font, FontStyle.Regular);
            this.currencyInfoLabelByr.Font = new Font(this.currencyInfoLabelByr.Font, FontStyle.Regular);
            this.restSumLabelByn.Font = new System.Drawing.Font(this.restSumLabelByn.Font, FontStyle.Regular);
            this.restSumLabelByr.Font = new System.Drawing.Font(this.restSumLabelByr.Font, FontStyle.Regular);
            this.receiptSumLabelByn.Font = new System.Drawing.Font(this.receiptSumLabelByn.Font, FontStyle.Regular);
            this.receiptSumLabelByr.Font = new System.Drawing.Font(this.receiptSumLabelByr.Font, FontStyle.Regular);
            currencyPictureByn.Visible = false;
            currencyPictureByr.Visible = false;

            if (panel == this.currencyPanelByn)
            {
                this.currencyInfoLabelByn.Font = new Font(this.currencyInfoLabelByn.Font, FontStyle.Bold | FontStyle.Underline);
                this.restSumLabelByn.Font = new System.Drawing.Font(this.restSumLabelByn.Font, FontStyle.Bold);
                this.receiptSumLabelByn.Font = new System.Drawing.Font(this.receiptSumLabelByn.Font, FontStyle.Bold);
                currencyPictureByn.Visible = true;

                // Prefills the selected panel with the full remaining amount and clears the other
                // unlocked panel, so only one currency holds a pending entry at a time.
                if (!this.receiptSumLabelByn.IsBlockSum)
                {
                    this.receiptSumLabelByn.DecimalValue = this.restSumLabelByn.DecimalValue;
                }
                if (!this.receiptSumLabelByr.IsBlockSum)
                {
                    this.receiptSumLabelByr.DecimalValue = 0;
                }
            }
            else if (panel == this.currencyPanelByr)
            {
                this.currencyInfoLabelByr.Font = new Font(this.currencyInfoLabelByr.Font, FontStyle.Bold | FontStyle.Underline);
                this.restSumLabelByr.Font = new System.Drawing.Font(this.restSumLabelByr.Font, FontStyle.Bold);
                this.receiptSumLabelByr.Font = new System.Drawing.Font(this.receiptSumLabelByr.Font, FontStyle.Bold);
                currencyPictureByr.Visible = true;

                if (!this.receiptSumLabelByr.IsBlockSum)
                {
                    this.receiptSumLabelByr.DecimalValue = this.restSumLabelByr.DecimalValue;
                }
                if (!this.receiptSumLabelByn.IsBlockSum)
                {
                    this.receiptSumLabelByn.DecimalValue = 0;
                }
            }

            _isSelect = true;
        }

        public void RefreshPaymentForm()
        {
            this.RefreshData();
        }

        /// <summary>
        /// Rebuilds all labels and lock states from the stored totals; it must run after any change
        /// to the enter or delivery sums.
        /// </summary>
        private void RefreshData()
        {
            decimal curentSumToPayment = this.CurentSumToPayment;

            CashProfile config = CashProfile.GetUniqueInstance();
            // The captions switch between collecting and returning change by the sign of the
            // remainder; zero is shown as collecting.
            if (curentSumToPayment >= 0)
            {
                this.labelSum.Text = CashDeskSysStrings.GetString(85);
                this.captionLabel.Text = CashDeskSysStrings.GetString(118);
                this.labelToPayment.Text = CashDeskSysStrings.GetString(123);
            }
            else if (curentSumToPayment < 0)
            {
                this.labelSum.Text = CashDeskSysStrings.GetString(86);
                this.captionLabel.Text = CashDeskSysStrings.GetString(119);
                this.labelToPayment.Text = CashDeskSysStrings.GetString(124);
            }

            //BYN

            this.currencyPanelByn.Enabled = true;
            // Labels show the magnitude only; the direction is conveyed by the captions set above.
            this.restSumLabelByn.DecimalValue = Math.Abs(curentSumToPayment);

            this.receiptSumLabelByn.DecimalValue = 0;
            this.receiptSumLabelByn.IsBlockSum = false;
            this.virtualKeyboardByn.Enabled = true;
            // A currency already used for payment stays locked while money is still due; once the
            // sum is overpaid this branch fails and the panel reopens for giving change, unless
            // change was already given in it.
            if (curentSumToPayment > 0 && this.enterSumByn > 0)
            {
                this.receiptSumLabelByn.DecimalValue = this.enterSumByn;
                if (this.enterSumByn > 0)
                {
                    this.receiptSumLabelByn.IsBlockSum = true;
                    this.virtualKeyboardByn.Enabled = false;
                    this.currencyPanelByn.Enabled = false;
                }
            }
            else if (this.enterDeliverySumByn > 0)
            {
                this.receiptSumLabelByn.DecimalValue = this.enterDeliverySumByn;
                if (this.enterDeliverySumByn > 0)
                {
                    this.receiptSumLabelByn.IsBlockSum = true;
                    this.virtualKeyboardByn.Enabled = false;
                    this.currencyPanelByn.Enabled = false;
                }
            }

            //BYR

            this.currencyPanelByr.Enabled = true;
            // Remainder expressed in BYR: multiplied by 10000 and rounded by Money.RoundDecimal
            // with 100. Example: 12.34 becomes 123400.
            this.restSumLabelByr.DecimalValue = Money.RoundDecimal(Math.Abs(curentSumToPayment / (decimal)0.0001), (decimal)100);

            this.receiptSumLabelByr.DecimalValue = 0;
            this.receiptSumLabelByr.IsBlockSum = false;
            this.virtualKeyboardByr.Enabled = true;
            if (curentSumToPayment > 0 && this.enterSumByr > 0)
            {
                this.receiptSumLabelByr.DecimalValue = this.enterSumByr;
                if (this.enterSumByr > 0)
                {
                    this.receiptSumLabelByr.IsBlockSum = true;
                    this.virtualKeyboardByr.Enabled = false;
                    this.currencyPanelByr.Enabled = false;
                }
            }
            else if (this.enterDeliverySumByr > 0)
            {
                this.receiptSumLabelByr.DecimalValue = this.enterDeliverySumByr;
                if (this.enterDeliverySumByr > 0)
                {
                    this.receiptSumLabelByr.IsBlockSum = true;
                    this.virtualKeyboardByr.Enabled = false;
                    this.currencyPanelByr.Enabled = false;
                }
            }

            // If the selected panel has just been locked, the selection moves to the other panel;
            // NextPanel is tried first and PreviousPanel only when nothing changed. If both panels
            // are locked, _currentPanel stays on the disabled one.
            if (this._currentPanel != null && !this._currentPanel.Enabled)
            {
                Panel oldPanel = this._currentPanel;
                this.NextPanel();
                if (oldPanel == this._currentPanel)
                {
                    this.PreviousPanel();
                }
                return;
            }

            // Reselecting refreshes styles and refills the receipt label with the new remainder.
            if (this._currentPanel != null && this._currentPanel.Enabled)
            {
                SelectPanel(this._currentPanel);
            }


        }

        public bool IsOk
        {
            get { return this._isOk; }
        }

        public string FormCaption
        {
            get { return this.captionLabel.Text; }
            // Truncates to 30 characters; value must be non-null because Length is read.
            set { this.captionLabel.Text = (value.Length > 30) ? value.Substring(0, 30) : value; }
        }

        /// <summary>
        /// IsOk is true only when the dialog closes here, i.e. after the remainder reached zero in
        /// FormEnter.
        /// </summary>
        private void FormOk()
        {
            this._isOk = true;
            this.ChildHide();
        }

        private void FormCancel()
        {
            this._isOk = false;
            this.ChildHide();
        }

        /// <summary>
        /// Rate and MinMoney follow the selected panel; with no panel selected the BYN values are
        /// used but nothing is posted.
        /// </summary>
        private void FormEnter()
        {
            decimal currencyRate = 1;
            decimal minMoney = 0;
            bool isBYN = true;
            // если активен блок по BYR
            if (this._currentPanel == this.currencyPanelByr)
            {
                currencyRate = (decimal)0.0001;
                minMoney = this.restSumLabelByr.MinMoney;
                isBYN = false;
            }
            // если активен блок по BYN
            else
            {
                currencyRate = 1;
                minMoney = this.restSumLabelByn.MinMoney;
            }

            if (this._currentPanel != null && this._currentPanel.Enabled)
            {
                // к оплате
                decimal curentSumToPayment = Money.RoundDecimal(this.CurentSumToPayment / currencyRate, minMoney);
                // введенная сумма
                decimal enteredSum = 0;
                if (this._currentPanel == this.currencyPanelByn)
                {
                    enteredSum = this.receiptSumLabelByn.DecimalValue;
                }
                else if (this._currentPanel == this.currencyPanelByr)
                {
                    enteredSum = this.receiptSumLabelByr.DecimalValue;
                }

                // если вносим деньги для расчета :)
                if (curentSumToPayment > 0 && enteredSum > 0)
                {
                    // проводим по BYN
                    if (isBYN)
                    {
                        // A partial payment is accepted only while the other currency panel is
                        // still enabled to cover the rest; overpaying is always accepted. Example:
                        // 20 BYN on 10 due posts 20 and leaves -10, change owed.
                        if (curentSumToPayment > enteredSum && !this.currencyPanelByr.Enabled)
                        {
                            domainService.ShowDomainMessage(MessageType.Information, "Введенная сумма меньше требуемой к оплате!");
                            return;
                        }
                        this.enterSumByn += enteredSum;
                    }
                    // проводим по BYR
                    else
                    {
                        if (curentSumToPayment > enteredSum && !this.currencyPanelByn.Enabled)
                        {
                            domainService.ShowDomainMessage(MessageType.Information, "Введенная сумма меньше требуемой к оплате!");
                            return;
                        }
                        this.enterSumByr += enteredSum;
                    }
                }
                // если с нас деньги списывают :(
                else if (curentSumToPayment < 0 && enteredSum > 0)
                {
                    // Change handed back may never exceed what is owed; giving less is allowed
                    // only while the other panel can still cover the rest.
                    if (enteredSum > -(curentSumToPayment))
                    {
                        domainService.ShowDomainMessage(MessageType.Information, CashDeskSysStrings.GetString(1211));
                        return;
                    }
                    if (-(curentSumToPayment) > enteredSum && !(isBYN ? this.currencyPanelByr : this.currencyPanelByn).Enabled)
                    {
                        domainService.ShowDomainMessage(MessageType.Information, "Введенная сумма меньше требуемой к оплате!");
                        return;
                    }

                    if (isBYN)
                    {
                        this.enterDeliverySumByn += enteredSum;
                    }
                    else
                    {
                        this.enterDeliverySumByr += enteredSum;
                    }
                }

            }

            // Refreshing before the zero check locks the used panel. Completion needs an exact
            // zero, so BYR entries finish the payment only when their scaled value matches the
            // remainder exactly, e.g. 123400 BYR for 12.34.
            this.RefreshData();

            if (this.CurentSumToPayment == 0)
                this.FormOk();
        }

        private void OpenCashBoxGlobal()
        {
            this.domainService.OpenCashBox();
        }

        #region Form's Controls' Event Handling

        private void Form_ChildShowed(object sender, EventArgs e)
        {
            this.Init();
        }

        /// <summary>
        /// Keyboard input is subscribed only while the form is active and removed on deactivation;
        /// these two handlers must stay paired or messages would be handled twice or after the form
        /// is gone.
        /// </summary>
        private void Form_FormActivated(object sender, EventArgs e)
        {
            this.deviceManager.KeyBoardMessage += new QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.KeyBoardMessageEventHandler(this.deviceManager_KeyBoardMessage);
        }

        private void Form_FormDeactivated(object sender, EventArgs e)
        {
            this.deviceManager.KeyBoardMessage -= new QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.KeyBoardMessageEventHandler(this.deviceManager_KeyBoardMessage);
        }

        /// <summary>
        /// Keys are checked in a fixed order and the first match wins; matched keys set IsCommit,
        /// unmatched ones leave the event untouched.
        /// </summary>
        private void Form_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
        {
            CashProfile cashProfile = CashProfile.GetUniqueInstance();

            // отменить
            if (e.Key == cashProfile.CashFastKeys[FastKeys.CancelKey].Key)
            {
                this.FormCancel();
                e.IsCommit = true;
                return;
            }

            // внести
            if (e.Key == cashProfile.CashFastKeys[FastKeys.EnterSumKey].Key)
            {
                this.FormEnter();
                e.IsCommit = true;
                return;
            }

            // левое поле
            if (e.Key == cashProfile.CashFastKeys[FastKeys.PreviousPanelKey].Key)
            {
                this.PreviousPanel();
                e.IsCommit = true;
                return;
            }

            // правое поле
            if (e.Key == cashProfile.CashFastKeys[FastKeys.NextPanelKey].Key)
            {
                this.NextPanel();
                e.IsCommit = true;
                return;
            }

            // открыть кассу
            if (e.Key == cashProfile.CashFastKeys[FastKeys.OpenCashBoxKey].Key)
            {
                this.OpenCashBoxGlobal();
                e.IsCommit = true;
                return;
            }

        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.FormCancel();
        }

        private void enterButton_Click(object sender, EventArgs e)
        {
            this.FormEnter();
        }

        /// <summary>
        /// A complete message replaces the current value, while a piece of a message is appended to
        /// it via AddString. Input goes only to the selected panel's receipt label.
        /// </summary>
        private void KeyBoardMessage(StringMessageEventArgs e)
        {
            if (this._currentPanel == this.currencyPanelByn)
            {
                if (!e.PieceOfMessage)
                {
                    this.receiptSumLabelByn.DecimalValue = 0;
                }
                this.receiptSumLabelByn.AddString(e.Message);
            }
            if (this._currentPanel == this.currencyPanelByr)
            {
                if (!e.PieceOfMessage)
                {
                    this.receiptSumLabelByr.DecimalValue = 0;
                }
                this.receiptSumLabelByr.AddString(e.Message);
            }
            _isSelect = false;
        }

        private void deviceManager_KeyBoardMessage(object sender, StringMessageEventArgs e)
        {
            // Device events may come from another thread, so the call is marshalled onto the UI
            // thread before labels are touched.
            if (this.InvokeRequired)
            {
                KeyBoardMessageDelegate action = new KeyBoardMessageDelegate(this.KeyBoardMessage);

                this.Invoke(action, new object[] { e });
            }
            else
            {
                KeyBoardMessage(e);
            }
        }

        private void virtualKeyboard_Click(object sender, EventArgs e)
        {
            // Anything other than the BYN panel, including no selection, uses the BYR limits.
            bool byn = this._currentPanel == this.currencyPanelByn;
            this.domainService.VirtualDecimalKeyboard(0, byn ? restSumLabelByn.MinMoney : restSumLabelByr.MinMoney, byn ? restSumLabelByn.DecimalPlace : restSumLabelByr.DecimalPlace);
        }

        /// <summary>
        /// Clicking a currency panel selects it directly; clicking one of its child controls
        /// selects the child's parent panel. Only children of the two currency panels are wired
        /// here, so the parent is always one of them.
        /// </summary>
        private void form_MouseDown(object sender, MouseEventArgs e)
        {
            Panel panel = sender as Panel;
            if (panel != null)
            {
                if (panel == this.currencyPanelByn || panel == this.currencyPanelByr)
                {
                    this.SelectPanel((Panel)sender);
                    return;
                }
            }

            Control control = sender as Control;
            if (control == null)
            {
                return;
            }

            Panel parent = control.Parent as Panel;
            if (parent != null)
            {
                this.SelectPanel(parent);
            }
        }

        #endregion

    }
}
