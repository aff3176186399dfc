/*
 * A dialog for cancelling parts of the active receipt. Each time the dialog is shown, Init picks a
 * receipt: the refund receipt, the nulabel receipt, or the current slot receipt. It then enables
 * only the buttons and fast keys whose conditions hold for that receipt, and for which panel it
 * uses it checks whether the receipt is in payment mode. Button clicks and fast keys both go
 * through the same private action methods, which hide the dialog and then call domainService or
 * the receipt. While the form is active it listens to the device manager, and any article message
 * is stored and closes the dialog.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.Domain.Receipt;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI {
    public partial class CancelReceiptForm : DialogBoxBaseForm {

        #region Fields

        private Panel panel2;
        private Panel panel3;
        private Panel panel4;
        private FlatButton exitButton;
        private FlatButton cancelButton;
        private Panel panel5;
        private Panel panel6;
        /// <summary>
        /// These two panels hold the action buttons for the two receipt states. Init shows exactly
        /// one of them and hides the other, depending on IsPaymentMode.
        /// </summary>
        private Panel ReceiptBodyPanel;
        private Panel ReceiptPaymentPanel;
        private FlatButton receiptItemButton;
        private FlatButton receiptButton;
        private FlatButton receiptItemDiscountButton;
        private FlatButton receiptDiscountButton;
        private FlatButton paymentButton;
        private FlatButton paymentReceiptButton;
        private FlatButton paymentReceiptDiscountButton;
        private Panel panel1;

        /// <summary>
        /// The item that the item-level cancel actions apply to. The caller sets it through
        /// ReceiptItem before showing the dialog. It is reset to null whenever the dialog hides, so
        /// it must be set again for each showing.
        /// </summary>
        private ReceiptItem receiptItem = null;
        /// <summary>
        /// Chosen anew by Init on every showing. It stays null when neither flag is set and no
        /// receipt slot is in use.
        /// </summary>
        private Receipt currentReceipt;
        /// <summary>
        /// Set only by ArticleMessage, just before the dialog hides, so the caller can read it once
        /// the dialog closes.
        /// </summary>
        private StringMessageEventArgs receivedArticleMessage;
        /// <summary>
        /// Init checks IsRefund before IsNulabel, so if both are set the refund receipt wins.
        /// </summary>
        private bool isRefund = false;
        private bool isNulabel = false;

        #endregion

        #region Properties

        public ReceiptItem ReceiptItem {
            get { return receiptItem; }
            set { receiptItem = value; }
        }

        public CancelReceiptForm() : base() {
            InitializeComponent();
        }

        public StringMessageEventArgs ReceivedArticleMessage {
            get { return receivedArticleMessage; }
            private set { receivedArticleMessage = value; }
        }

        public bool IsRefund {
            get { return isRefund; }
            set { isRefund = value; }
        }

        public bool IsNulabel {
            get { return isNulabel; }
            set { isNulabel = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Runs on ChildShowed. It works out which cancel actions are allowed right now and binds
        /// their fast keys.
        /// </summary>
        private void Init() {
            if (IsRefund) {
                currentReceipt = domainService.Market.RefundReceipt;
            } else if (IsNulabel) {
                currentReceipt = domainService.Market.NulabelReceipt;
            } else {
                // With no receipts in the slots, this returns early and skips all the button and
                // fast-key setup below. The key handler then answers only the cancel key.
                if (domainService.Slots.ReceiptCount == 0) {
                    currentReceipt = null;
                    return;
                }
                currentReceipt = domainService.Slots.CurrentReceipt;
            }
            CashProfile profile = CashProfile.GetUniqueInstance();

            captionPanel.BackColor = profile.Colors[UserColors.cancelCaption];
            SetColtrolFontColor(captionPanel, profile.Colors[UserColors.cancelCaptionText]);
            infoPanel.Visible = false;

            // Every action button is disabled first, so nothing enabled during an earlier showing
            // carries over. Only the buttons whose conditions pass below are enabled again.
            receiptItemButton.Enabled = false;
            receiptButton.Enabled = false;
            receiptItemDiscountButton.Enabled = false;
            receiptDiscountButton.Enabled = false;
            paymentButton.Enabled = false;
            paymentReceiptButton.Enabled = false;
            paymentReceiptDiscountButton.Enabled = false;

            // Old fast keys are cleared before any InitFastButton call. RegisterFastKeys runs
            // last, after every button has been bound.
            ClearFastKeys();

            if (!currentReceipt.IsPaymentMode) {
                if (receiptItem != null) {
                    InitFastButton(receiptItemButton, FastKeys.CancelReceiptItem, false, false, true, true);
                    receiptItemButton.Enabled = true;
                }
                if (currentReceipt.IsOpen) {
                    InitFastButton(receiptButton, FastKeys.CancelReceipt, false, false, true, true);
                    receiptButton.Enabled = true;
                }

                if ((receiptItem != null) && (receiptItem.ManualDiscount != null)) {
                    InitFastButton(receiptItemDiscountButton, FastKeys.CancelReceiptItemDiscount, false, false, true, true);
                    receiptItemDiscountButton.Enabled = true;
                }

                if (currentReceipt.IsReceiptDiscount) {
                    InitFastButton(receiptDiscountButton, FastKeys.CancelReceiptDiscount, false, false, true, true);
                    receiptDiscountButton.Enabled = true;
                }

                this.ReceiptPaymentPanel.SendToBack();
                this.ReceiptPaymentPanel.Visible = false;

                this.ReceiptBodyPanel.BringToFront();
                this.ReceiptBodyPanel.Visible = true;
            } else {

                if (currentReceipt.IsPaymentMode) {
                    InitFastButton(paymentButton, FastKeys.CancelPayment, false, false, true, true);
                    paymentButton.Enabled = true;
                }

                // Prepayment and CashIn receipts cannot be cancelled as a whole from payment mode.
                if (currentReceipt.IsOpen && (currentReceipt.Type != ReceiptType.Prepayment) && (currentReceipt.Type != ReceiptType.CashIn)) {
                    InitFastButton(paymentReceiptButton, FastKeys.CancelPaymentReceipt, false, false, true, true);
                    paymentReceiptButton.Enabled = true;
                }

                // The receipt discount can be cancelled in payment mode only while no payment has
                // been recorded yet.
                if (currentReceipt.IsReceiptDiscount && (currentReceipt.Payments.Length == 0)) {
                    InitFastButton(paymentReceiptDiscountButton, FastKeys.CancelPaymentReceiptDiscount, false, false, true, true);
                    paymentReceiptDiscountButton.Enabled = true;
                }

                this.ReceiptBodyPanel.SendToBack();
                this.ReceiptBodyPanel.Visible = false;

                this.ReceiptPaymentPanel.BringToFront();
                this.ReceiptPaymentPanel.Visible = true;
            }


            // The exit button is hidden when SuperDiscount is on and L2ReceiptShowAllContent is
            // off. The key handler tests the same condition, so the exit key is ignored too.
            if (profile.Parameters[CashPvg.SuperDiscount] && !profile.Parameters[CashPvg.L2ReceiptShowAllContent]) {
                exitButton.Visible = false;
            } else {
                InitFastButton(exitButton, FastKeys.CancelReceiptFormExit, false, false, true, true);
            }
            // The cancel button is bound in every case except the early return above.
            InitFastButton(cancelButton, FastKeys.CancelReceiptFormCancel, false, false, true, true);
            RegisterFastKeys();
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CancelReceiptForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.exitButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.cancelButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel4 = new System.Windows.Forms.Panel();
            this.ReceiptBodyPanel = new System.Windows.Forms.Panel();
            this.receiptDiscountButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.receiptItemDiscountButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.receiptButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.receiptItemButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.ReceiptPaymentPanel = new System.Windows.Forms.Panel();
            this.paymentReceiptDiscountButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.paymentReceiptButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.paymentButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel6.SuspendLayout();
            this.ReceiptBodyPanel.SuspendLayout();
            this.ReceiptPaymentPanel.SuspendLayout();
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
            resources.ApplyResources(this.infoPanel, "infoPanel");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel5);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.exitButton);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // exitButton
            // 
            this.exitButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.exitButton, "exitButton");
            this.exitButton.Name = "exitButton";
            this.exitButton.TabStop = false;
            this.exitButton.Click += new System.EventHandler(this.exitButton_Click);
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panel6);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.cancelButton);
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // cancelButton
            // 
            this.cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabStop = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // ReceiptBodyPanel
            // 
            this.ReceiptBodyPanel.Controls.Add(this.receiptDiscountButton);
            this.ReceiptBodyPanel.Controls.Add(this.receiptItemDiscountButton);
            this.ReceiptBodyPanel.Controls.Add(this.receiptButton);
            this.ReceiptBodyPanel.Controls.Add(this.receiptItemButton);
            resources.ApplyResources(this.ReceiptBodyPanel, "ReceiptBodyPanel");
            this.ReceiptBodyPanel.Name = "ReceiptBodyPanel";
            // 
            // receiptDiscountButton
            // 
            this.receiptDiscountButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.receiptDiscountButton, "receiptDiscountButton");
            this.receiptDiscountButton.Name = "receiptDiscountButton";
            this.receiptDiscountButton.TabStop = false;
            this.receiptDiscountButton.Click += new System.EventHandler(this.receiptDiscountButton_Click);
            // 
            // receiptItemDiscountButton
            // 
            this.receiptItemDiscountButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.receiptItemDiscountButton, "receiptItemDiscountButton");
            this.receiptItemDiscountButton.Name = "receiptItemDiscountButton";
            this.receiptItemDiscountButton.TabStop = false;
            this.receiptItemDiscountButton.Click += new System.EventHandler(this.receiptItemDiscountButton_Click);
            // 
            // receiptButton
            // 
            this.receiptButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.receiptButton, "receiptButton");
            this.receiptButton.Name = "receiptButton";
            this.receiptButton.TabStop = false;
            this.receiptButton.Click += new System.EventHandler(this.receiptButton_Click);
            // 
            // receiptItemButton
            // 
            this.receiptItemButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.receiptItemButton, "receiptItemButton");
            this.receiptItemButton.Name = "receiptItemButton";
            this.receiptItemButton.TabStop = false;
            this.receiptItemButton.Click += new System.EventHandler(this.receiptItemButton_Click);
            // 
            // ReceiptPaymentPanel
            // 
            this.ReceiptPaymentPanel.Controls.Add(this.paymentReceiptDiscountButton);
            this.ReceiptPaymentPanel.Controls.Add(this.paymentReceiptButton);
            this.ReceiptPaymentPanel.Controls.Add(this.paymentButton);
            resources.ApplyResources(this.ReceiptPaymentPanel, "ReceiptPaymentPanel");
            this.ReceiptPaymentPanel.Name = "ReceiptPaymentPanel";
            // 
            // paymentReceiptDiscountButton
            // 
            this.paymentReceiptDiscountButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.paymentReceiptDiscountButton, "paymentReceiptDiscountButton");
            this.paymentReceiptDiscountButton.Name = "paymentReceiptDiscountButton";
            this.paymentReceiptDiscountButton.TabStop = false;
            this.paymentReceiptDiscountButton.Click += new System.EventHandler(this.paymentReceiptDiscountButton_Click);
            // 
            // paymentReceiptButton
            // 
            this.paymentReceiptButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.paymentReceiptButton, "paymentReceiptButton");
            this.paymentReceiptButton.Name = "paymentReceiptButton";
            this.paymentReceiptButton.TabStop = false;
            this.paymentReceiptButton.Click += new System.EventHandler(this.paymentReceiptButton_Click);
            // 
            // paymentButton
            // 
            this.paymentButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.paymentButton, "paymentButton");
            this.paymentButton.Name = "paymentButton";
            this.paymentButton.TabStop = false;
            this.paymentButton.Click += new System.EventHandler(this.paymentButton_Click);
            // 
            // CancelReceiptForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.ReceiptPaymentPanel);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.ReceiptBodyPanel);
            this.Name = "CancelReceiptForm";
            this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.CancelReceiptForm_FormDeactivated);
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.CancelReceiptForm_FastKeyPressed);
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.CancelReceiptForm_ChildShowed);
            this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.CancelReceiptForm_FormActivated);
            this.ChildHided += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildHideEventHandler(this.CancelReceiptForm_ChildHided);
            this.Controls.SetChildIndex(this.ReceiptBodyPanel, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.Controls.SetChildIndex(this.panel3, 0);
            this.Controls.SetChildIndex(this.panel4, 0);
            this.Controls.SetChildIndex(this.bottomBoxPanel, 0);
            this.Controls.SetChildIndex(this.ReceiptPaymentPanel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.ReceiptBodyPanel.ResumeLayout(false);
            this.ReceiptPaymentPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Sell receipts leave through ExitReceiptBody. Every other receipt type goes through
        /// ExitRefundReceiptBody.
        /// </summary>
        private void ExitReceipt() {
            ChildHide();
            if (currentReceipt.Type == ReceiptType.Sell) {
                domainService.ExitReceiptBody();
            } else {
                domainService.ExitRefundReceiptBody();
            }
        }

        /// <summary>
        /// Shared by the body-panel and payment-panel receipt cancel actions.
        /// </summary>
        private void CancelReceipt() {
            ChildHide();
            domainService.CancelReceipt(currentReceipt);
        }

        /// <summary>
        /// receiptItem is not passed on here. The domain service starts its own item cancel step.
        /// </summary>
        private void CancelReceiptItem() {
            ChildHide();
            domainService.CancelReceiptItemEnter();
        }

        private void CancelPayment() {
            ChildHide();
            currentReceipt.CancelPayment();
        }

        private void CancelReceiptDiscount() {
            ChildHide();
            currentReceipt.CancelDiscount();
        }

        /// <summary>
        /// Unlike the other actions, this one hides only after the discount is cancelled, and only
        /// when an item is set. With a null item, nothing happens and the dialog stays open.
        /// </summary>
        private void CancelReceiptItemDiscount() {
            if (receiptItem != null) {
                receiptItem.CancelManualDiscount();
                ChildHide();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Init runs on every showing, so button states always reflect the receipt as it is at that
        /// moment.
        /// </summary>
        private void CancelReceiptForm_ChildShowed(object sender, EventArgs e) {
            Init();
        }

        private void cancelButton_Click(object sender, EventArgs e) {
            ChildHide();
        }

        /// <summary>
        /// The cancel key is tested before the null-receipt check, so the dialog can always be
        /// dismissed. Each match sets IsCommit and returns, so if two fast keys share a key, the
        /// one tested first wins.
        /// </summary>
        private void CancelReceiptForm_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e) {
            CashProfile profile = CashProfile.GetUniqueInstance();
            if (e.Key == profile.CashFastKeys[FastKeys.CancelReceiptFormCancel].Key) {
                ChildHide();
                e.IsCommit = true;
                return;
            }
            if (currentReceipt == null)
                return;
            // This repeats the visibility rule Init applies to the exit button.
            if ((e.Key == profile.CashFastKeys[FastKeys.CancelReceiptFormExit].Key)
                && !(profile.Parameters[CashPvg.SuperDiscount] && !profile.Parameters[CashPvg.L2ReceiptShowAllContent])) {
                ExitReceipt();
                e.IsCommit = true;
                return;
            }
            // Each key below is guarded by the same condition that enabled its button in Init, so
            // the key of a disabled button does nothing.
            if (!currentReceipt.IsPaymentMode) {
                if ((e.Key == profile.CashFastKeys[FastKeys.CancelReceiptItem].Key) && (receiptItem != null)) {
                    CancelReceiptItem();
                    e.IsCommit = true;
                    return;
                }
                if ((e.Key == profile.CashFastKeys[FastKeys.CancelReceipt].Key)
                    && currentReceipt.IsOpen) {
                    CancelReceipt();
                    e.IsCommit = true;
                    return;
                }
                // There is no ManualDiscount check here. CancelReceiptItemDiscount only checks
                // that an item is set.
                if (e.Key == profile.CashFastKeys[FastKeys.CancelReceiptItemDiscount].Key) {
                    CancelReceiptItemDiscount();
                    e.IsCommit = true;
                    return;
                }
                if ((e.Key == profile.CashFastKeys[FastKeys.CancelReceiptDiscount].Key) && currentReceipt.IsReceiptDiscount) {
                    CancelReceiptDiscount();
                    e.IsCommit = true;
                    return;
                }
            } else {
                if ((e.Key == profile.CashFastKeys[FastKeys.CancelPayment].Key) && currentReceipt.IsPaymentMode) {
                    CancelPayment();
                    e.IsCommit = true;
                    return;
                }
                // Like the button, this key only works while no payment has been recorded.
                if ((e.Key == profile.CashFastKeys[FastKeys.CancelPaymentReceiptDiscount].Key) && currentReceipt.IsReceiptDiscount
                    && (currentReceipt.Payments.Length == 0)) {
                    CancelReceiptDiscount();
                    e.IsCommit = true;
                    return;
                }
                // The last branch has no return, because nothing follows it.
                if ((e.Key == profile.CashFastKeys[FastKeys.CancelPaymentReceipt].Key) && currentReceipt.IsOpen &&
                    (currentReceipt.Type != ReceiptType.Prepayment) &&
                    currentReceipt.IsOpen && (currentReceipt.Type != ReceiptType.CashIn)) {
                    CancelReceipt();
                    e.IsCommit = true;
                }


            }
        }

        private void exitButton_Click(object sender, EventArgs e) {
            ExitReceipt();
        }

        private void paymentButton_Click(object sender, EventArgs e) {
            CancelPayment();
        }

        private void receiptButton_Click(object sender, EventArgs e) {
            CancelReceipt();
        }

        private void receiptItemButton_Click(object sender, EventArgs e) {
            CancelReceiptItem();
        }

        private void paymentReceiptButton_Click(object sender, EventArgs e) {
            CancelReceipt();
        }

        /// <summary>
        /// Clears the item so a later showing cannot act on a stale item.
        /// </summary>
        private void CancelReceiptForm_ChildHided(object sender, EventArgs e) {
            this.receiptItem = null;
        }

        private void paymentReceiptDiscountButton_Click(object sender, EventArgs e) {
            CancelReceiptDiscount();
        }

        private void receiptDiscountButton_Click(object sender, EventArgs e) {
            CancelReceiptDiscount();
        }

        private void receiptItemDiscountButton_Click(object sender, EventArgs e) {
            CancelReceiptItemDiscount();
        }

        /// <summary>
        /// Subscribes only while the form is active. The matching unsubscribe works with a new
        /// delegate instance because delegates compare by target and method.
        /// </summary>
        private void CancelReceiptForm_FormActivated(object sender, EventArgs e) {
            deviceManager.ArticleMessage += new ArticleMessageEventHandler(deviceManager_ArticleMessage);
        }

        private void CancelReceiptForm_FormDeactivated(object sender, EventArgs e) {
            deviceManager.ArticleMessage -= new ArticleMessageEventHandler(deviceManager_ArticleMessage);
        }

        delegate void ArticleMessageDelegate(StringMessageEventArgs e);

        /// <summary>
        /// This may run on a device thread. Messages are ignored while the dialog is hiding or not
        /// shown. Otherwise the call is posted to the UI thread with BeginInvoke, so this handler
        /// does not wait for it, and any exception is logged rather than passed back to the device
        /// manager.
        /// </summary>
        void deviceManager_ArticleMessage(object sender, StringMessageEventArgs e) {
            try {
                if (isHiding || !IsShowed)
                    return;
                if (RootForm.InvokeRequired) {
                    ArticleMessageDelegate d = new ArticleMessageDelegate(ArticleMessage);
                    RootForm.BeginInvoke(d, new Object[] { e });
                } else
                    ArticleMessage(e);
            } catch (Exception ex) {
                QuaneRen.Globals.Log.Write(ex, null);
            }
        }


        /// <summary>
        /// The message is stored before the dialog hides, so code reacting to the hide can already
        /// read ReceivedArticleMessage.
        /// </summary>
        public void ArticleMessage(StringMessageEventArgs e) {
            ReceivedArticleMessage = e;
            ChildHide();
        }
        #endregion

    }
}
