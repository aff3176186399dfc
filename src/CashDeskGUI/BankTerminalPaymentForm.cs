/*
 * Shows the progress of a bank-terminal transaction for one receipt and closes itself when the
 * transaction ends. RefreshBankTerminalPayment assigns CurrentReceipt, whose setter rebuilds the
 * fast keys, shows the offline-code controls only when the terminal is offline, and subscribes to
 * the receipt's StatusChanged. RefreshData then paints the caption for the transaction type and
 * shows the terminal's status text and image. Every later status change runs RefreshData again on
 * the UI thread, and an error message or a finished payment calls Exit, which hides the form and
 * asks the owning payment form to refresh. Device keyboard input and the receipt subscription are
 * attached only while the form is active.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuaneRen.Devices.BankTerminals;
using QuaneRen.Globals;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    public class BankTerminalPaymentForm : ChildBaseForm
    {
        private FlatButton cancelButton;
        private Label terminalStatusLabel;
        /// <summary>
        /// Owner form told to refresh when this form exits; it can be null, which Exit checks.
        /// </summary>
        private PaymentForm paymentForm;
        /// <summary>
        /// Offline authorisation code passed to ConfirmPayment, typed from device keyboard messages
        /// while the terminal is offline.
        /// </summary>
        private StringLabel offlineNumber;
        private Label labelOfflineCode;
        private FlatButton okButton;
        private FlatButton virtualKeyboard;
        private PictureBox termainalStatusImage;
        /// <summary>
        /// Receipt whose StatusChanged event drives RefreshData; the CurrentReceipt setter keeps
        /// exactly one handler attached to it.
        /// </summary>
        private Receipt currentReceipt;

        /// <summary>
        /// Designer layout loaded from the form's resources; it also wires the button clicks and
        /// the base-form ChildShowed, FastKeyPressed, FormActivated and FormDeactivated events to
        /// the handlers below.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(BankTerminalPaymentForm));
            this.cancelButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.terminalStatusLabel = new System.Windows.Forms.Label();
            this.offlineNumber = new QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel();
            this.labelOfflineCode = new System.Windows.Forms.Label();
            this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.virtualKeyboard = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.termainalStatusImage = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.termainalStatusImage)).BeginInit();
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
            // infoPanel
            // 
            this.infoPanel.Controls.Add(this.okButton);
            this.infoPanel.Controls.Add(this.cancelButton);
            // 
            // cancelButton
            // 
            this.cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabStop = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // terminalStatusLabel
            // 
            resources.ApplyResources(this.terminalStatusLabel, "terminalStatusLabel");
            this.terminalStatusLabel.Name = "terminalStatusLabel";
            // 
            // offlineNumber
            // 
            this.offlineNumber.BackColor = System.Drawing.Color.White;
            this.offlineNumber.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.offlineNumber, "offlineNumber");
            this.offlineNumber.Name = "offlineNumber";
            // 
            // labelOfflineCode
            // 
            resources.ApplyResources(this.labelOfflineCode, "labelOfflineCode");
            this.labelOfflineCode.Name = "labelOfflineCode";
            // 
            // okButton
            // 
            this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.TabStop = false;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // virtualKeyboard
            // 
            this.virtualKeyboard.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.virtualKeyboard, "virtualKeyboard");
            this.virtualKeyboard.Name = "virtualKeyboard";
            this.virtualKeyboard.TabStop = false;
            this.virtualKeyboard.UseVisualStyleBackColor = true;
            this.virtualKeyboard.Click += new System.EventHandler(this.virtualKeyboard_Click);
            // 
            // termainalStatusImage
            // 
            resources.ApplyResources(this.termainalStatusImage, "termainalStatusImage");
            this.termainalStatusImage.Name = "termainalStatusImage";
            this.termainalStatusImage.TabStop = false;
            // 
            // BankTerminalPaymentForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.termainalStatusImage);
            this.Controls.Add(this.virtualKeyboard);
            this.Controls.Add(this.labelOfflineCode);
            this.Controls.Add(this.offlineNumber);
            this.Controls.Add(this.terminalStatusLabel);
            this.Name = "BankTerminalPaymentForm";
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.BankTerminalPayment_ChildShowed);
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.BankTerminalPayment_FastKeyPressed);
            this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.BankTerminalPayment_FormActivated);
            this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.BankTerminalPayment_FormDeactivated);
            this.Controls.SetChildIndex(this.captionPanel, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.terminalStatusLabel, 0);
            this.Controls.SetChildIndex(this.offlineNumber, 0);
            this.Controls.SetChildIndex(this.labelOfflineCode, 0);
            this.Controls.SetChildIndex(this.virtualKeyboard, 0);
            this.Controls.SetChildIndex(this.termainalStatusImage, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.termainalStatusImage)).EndInit();
            this.ResumeLayout(false);

        }

        public BankTerminalPaymentForm()
        {
            InitializeComponent();
        }
        #region Свойства

        /// <summary>
        /// Write-only, because this form only needs the owner in order to call RefreshPaymentForm
        /// from Exit.
        /// </summary>
        public PaymentForm PaymentForm
        {
            set { paymentForm = value; }
        }

        public Receipt CurrentReceipt
        {
            get { return currentReceipt; }
            // The old receipt is detached first and the new one attached last, so assigning the
            // same receipt again, as FormActivated does, removes and re-adds the handler and still
            // leaves a single subscription.
            set
            {
                if (currentReceipt != null)
                    currentReceipt.StatusChanged -= CurrentReceipt_StatusChanged;
                currentReceipt = value;
                CashProfile cashProfile = CashProfile.GetUniqueInstance();
                // Clearing first keeps the OK key from an earlier offline receipt from staying
                // registered when the new receipt is online.
                ClearFastKeys();
                InitFastButton(cancelButton, FastKeys.BankTerminalPayBreak, false, false, true, true);
                // Offline controls start hidden so an online receipt shows only the cancel button.
                offlineNumber.Visible = false;
                labelOfflineCode.Visible = false;
                okButton.Visible = false;
                virtualKeyboard.Visible = false;
                // When the terminal is offline the operator must enter a code, so the OK fast key,
                // code field and virtual keyboard button are enabled.
                if (currentReceipt.BankTerminalIsOffline)
                {
                    InitFastButton(okButton, FastKeys.BankTerminalPayOk, false, false, true, true);
                    offlineNumber.Visible = true;
                    labelOfflineCode.Visible = true;
                    okButton.Visible = true;
                    virtualKeyboard.Visible = true;
                }
                RegisterFastKeys();
                if (currentReceipt != null)
                    currentReceipt.StatusChanged += CurrentReceipt_StatusChanged;
            }
        }
        #endregion

        #region Методы
        private void Init()
        {
            terminalStatusLabel.Text = "";
            offlineNumber.Text = "";
            termainalStatusImage.Image = null;
        }

        /// <summary>
        /// Caption colour and text follow the transaction type; a type not listed in the switch
        /// leaves the caption as it was. After the status text and image are shown, either a
        /// terminal error message or IsPaymenting being false ends the form through Exit.
        /// </summary>
        private void RefreshData()
        {
            CashProfile cashProfile = CashProfile.GetUniqueInstance();
            switch (currentReceipt.PaymentTransactionType)
            {
                case TransactionType.Refund:
                    captionPanel.BackColor = cashProfile.Colors[UserColors.CheckPanelHeader];
                    SetColtrolFontColor(captionPanel, cashProfile.Colors[UserColors.CheckPanelHeaderText]);
                    captionLabel.Text = GetString("TerminalReturnProcessing");
                    break;
                case TransactionType.Purchase:
                    {
                        captionPanel.BackColor = cashProfile.Colors[UserColors.ResultListItemBack];
                        SetColtrolFontColor(captionPanel, cashProfile.Colors[UserColors.ReceiptSelectedItemFore]);
                        captionLabel.Text = GetString("TerminalPaymentProcessing");
                        break;
                    }
                case TransactionType.Reversal:
                    captionPanel.BackColor = cashProfile.Colors[UserColors.CheckPanelHeader];
                    SetColtrolFontColor(captionPanel, cashProfile.Colors[UserColors.CheckPanelHeaderText]);
                    captionLabel.Text = GetString("TerminalCancelProcessing");
                    break;
                case TransactionType.CashBalance:
                    captionPanel.BackColor = cashProfile.Colors[UserColors.ResultListItemBack];
                    SetColtrolFontColor(captionPanel, cashProfile.Colors[UserColors.ReceiptSelectedItemFore]);
                    captionLabel.Text = GetString("TerminalEndOfTheDayProcessing");
                    break;
                case TransactionType.Approval:
                    {
                        captionPanel.BackColor = cashProfile.Colors[UserColors.CheckPanelHeader];
                        SetColtrolFontColor(captionPanel, cashProfile.Colors[UserColors.CheckPanelHeaderText]);
                        captionLabel.Text = GetString("TerminalPaymentProcessing");
                        break;
                    }
                case TransactionType.Sberbank_Payment:
                    {
                        captionPanel.BackColor = cashProfile.Colors[UserColors.ResultListItemBack];
                        SetColtrolFontColor(captionPanel, cashProfile.Colors[UserColors.ReceiptSelectedItemFore]);
                        captionLabel.Text = GetString("SberbankPayProccessing");
                        break;
                    }
                case TransactionType.Sberbank_Return:
                    {
                        captionPanel.BackColor = cashProfile.Colors[UserColors.ResultListItemBack];
                        SetColtrolFontColor(captionPanel, cashProfile.Colors[UserColors.ReceiptSelectedItemFore]);
                        captionLabel.Text = GetString("SberbankCancelProccessing");
                        break;
                    }
                case TransactionType.Sberbank_Cancel:
                    {
                        captionPanel.BackColor = cashProfile.Colors[UserColors.CheckPanelHeader];
                        SetColtrolFontColor(captionPanel, cashProfile.Colors[UserColors.CheckPanelHeaderText]);
                        captionLabel.Text = GetString("SberbankReturnProccessing");
                        break;
                    }
                case TransactionType.Sberbank_EndDay:
                    {
                        captionPanel.BackColor = cashProfile.Colors[UserColors.CheckPanelHeader];
                        SetColtrolFontColor(captionPanel, cashProfile.Colors[UserColors.CheckPanelHeaderText]);
                        captionLabel.Text = GetString("SberbankEndOfTheDayProcessing");
                        break;
                    }
                case TransactionType.Alfabank_Payment:
                    {
                        captionPanel.BackColor = cashProfile.Colors[UserColors.CheckPanelHeader];
                        SetColtrolFontColor(captionPanel, cashProfile.Colors[UserColors.CheckPanelHeaderText]);
                        captionLabel.Text = GetString(CurrentReceipt.Type == Receipt.ReceiptType.Refund ? "SberbankCancelProccessing" : "SberbankPayProccessing");
                        break;
                    }
                case TransactionType.Alfabank_Cancel:
                    {
                        captionPanel.BackColor = cashProfile.Colors[UserColors.CheckPanelHeader];
                        SetColtrolFontColor(captionPanel, cashProfile.Colors[UserColors.CheckPanelHeaderText]);
                        captionLabel.Text = GetString("AlfabankCancelProccessing");
                        break;
                    }
                case TransactionType.Alfabank_LastOp:
                    {
                        captionPanel.BackColor = cashProfile.Colors[UserColors.CheckPanelHeader];
                        SetColtrolFontColor(captionPanel, cashProfile.Colors[UserColors.CheckPanelHeaderText]);
                        captionLabel.Text = GetString("AlfabankLastOpProcessing");
                        break;
                    }
                case TransactionType.Sberbank_ServiceWork:
                    {
                        captionPanel.BackColor = cashProfile.Colors[UserColors.ResultListItemBack];
                        SetColtrolFontColor(captionPanel, cashProfile.Colors[UserColors.ReceiptSelectedItemFore]);
                        captionLabel.Text = GetString("SberbankServiceWork");
                        break;
                    }
                case TransactionType.Sberbank_BalancesQuery:
                    {
                        captionPanel.BackColor = cashProfile.Colors[UserColors.ResultListItemBack];
                        SetColtrolFontColor(captionPanel, cashProfile.Colors[UserColors.ReceiptSelectedItemFore]);
                        captionLabel.Text = GetString("SberbankBalancesQuery");
                        break;
                    }
            }
            terminalStatusLabel.Text = currentReceipt.BankTerminalStatusMessage;
            termainalStatusImage.Image = currentReceipt.BankTerminalStatusIamge;
            string m = currentReceipt.BankTerminalErrorMessage;
            if (m != "")
            {
                // The message form is closed right after ShowError returns, then the form exits.
                MessageForm messageForm = new MessageForm();
                messageForm.ShowError(m);
                messageForm.Close();
                Exit();
            }
            // IsPaymenting false means the terminal transaction has finished, so there is nothing
            // left to display.
            if (!currentReceipt.IsPaymenting)
                Exit();
        }

        /// <summary>
        /// ChildHide runs before the owner refresh, so the owner redraws with this form already
        /// hidden.
        /// </summary>
        private void Exit()
        {
            ChildHide();
            //У управляющей формы на этот момент может не быть указателя на дочернюю форму
            if (paymentForm != null)
                paymentForm.RefreshPaymentForm();
        }

        /// <summary>
        /// The code field is cleared by Init when the form is shown, so an online confirmation
        /// passes an empty string.
        /// </summary>
        private void ConfirmPayment()
        {
            currentReceipt.ConfirmPayment(offlineNumber.Text);
        }

        private void StopPayment()
        {
            currentReceipt.StopPayment();
        }

        /// <summary>
        /// The receipt is assigned before RefreshData so the caption and status are read from the
        /// new receipt, not the previous one.
        /// </summary>
        public void RefreshBankTerminalPayment(Receipt receipt)
        {
            CurrentReceipt = receipt;
            RefreshData();
        }
        #endregion

        #region Обработчики
        private void BankTerminalPayment_ChildShowed(object sender, EventArgs e)
        {
            Init();
        }

        /// <summary>
        /// Re-running the setter re-attaches the StatusChanged handler removed on deactivation and
        /// re-registers this form's fast keys.
        /// </summary>
        private void BankTerminalPayment_FormActivated(object sender, EventArgs e)
        {
            if (currentReceipt != null)
                CurrentReceipt = currentReceipt;
            deviceManager.KeyBoardMessage += deviceManager_KeyBoardMessage;
        }

        /// <summary>
        /// While inactive the form ignores both receipt status changes and device keyboard input;
        /// status changes made meanwhile are shown only once the next StatusChanged arrives after
        /// reactivation.
        /// </summary>
        private void BankTerminalPayment_FormDeactivated(object sender, EventArgs e)
        {
            if (currentReceipt != null)
                currentReceipt.StatusChanged -= CurrentReceipt_StatusChanged;
            deviceManager.KeyBoardMessage -= deviceManager_KeyBoardMessage;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            StopPayment();
        }

        /// <summary>
        /// The pressed key is compared with the keys configured in the cash profile; setting
        /// IsCommit marks the key as handled by this form.
        /// </summary>
        private void BankTerminalPayment_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
        {
            CashProfile cashProfile = CashProfile.GetUniqueInstance();
            if (e.Key == cashProfile.CashFastKeys[FastKeys.BankTerminalPayBreak].Key)
            {
                StopPayment();
                e.IsCommit = true;
            }
            else
            if (e.Key == cashProfile.CashFastKeys[FastKeys.BankTerminalPayOk].Key)
            {
                ConfirmPayment();
                e.IsCommit = true;
            }
        }

        /// <summary>
        /// StatusChanged can be raised on a thread other than the UI thread, so RefreshData is
        /// marshalled with Invoke; if the window handle does not exist yet the update is skipped,
        /// and any exception is logged instead of reaching the code that raised the event.
        /// </summary>
        private void CurrentReceipt_StatusChanged(object sender, EventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    if (IsHandleCreated)
                    {
                        Invoke(new RefreshDataDelegate(RefreshData), new object[]{});
                    }
                }
                else
                    RefreshData();
            }
            catch (Exception ex)
            {
                Log.Write(ex);
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            ConfirmPayment();
        }

        /// <summary>
        /// Input is taken only while the offline field is shown. The 10-character limit is checked
        /// before adding, so 9 characters plus a 3-character piece give 12, after which further
        /// input is ignored. A piece is appended, while a whole message replaces the text.
        /// </summary>
        private void KeyBoardMessage(StringMessageEventArgs e)
        {
            if (offlineNumber.Visible)
                if (offlineNumber.Text.Length < 10)
                {
                    if (e.PieceOfMessage)
                        offlineNumber.AddString(e.Message);
                    else
                        offlineNumber.Text = e.Message;
                }
        }

        private delegate void RefreshDataDelegate();

        private delegate void KeyBoardMessageDelegate(StringMessageEventArgs e);

        /// <summary>
        /// Device keyboard events may come from a device thread, so KeyBoardMessage is run on the
        /// UI thread through Invoke.
        /// </summary>
        private void deviceManager_KeyBoardMessage(object sender, StringMessageEventArgs e)
        {
            if (InvokeRequired)
            {
                KeyBoardMessageDelegate d = KeyBoardMessage;
                Invoke(d, new object[] { e });
            }
            else
                KeyBoardMessage(e);
        }

        private void virtualKeyboard_Click(object sender, EventArgs e)
        {
            domainService.VirtualKeyboard(false);
        }
        #endregion
    }
}
