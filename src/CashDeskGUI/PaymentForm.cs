/*
 * Drives the payment step for one cash-desk receipt. It picks the receipt to pay (the refund
 * receipt, the Nulabel receipt, or the current slot receipt), subscribes to that receipt's
 * StatusChanged event, and redraws itself in RefreshData on every change. RefreshData hands
 * control to the bank-terminal choice form or the electronic-payment form while the receipt is in
 * those modes; otherwise it updates buttons, sums, messages and error dialogs, and may start
 * Payment itself. Init runs when the form is shown: it orders, labels and decorates the
 * payment-type buttons from profile parameters and registers the fast keys. Activation attaches
 * the device-manager handlers for discount, article and sum-entry messages, which marshal onto the
 * UI thread, and deactivation detaches them. The blockPayment flag keeps Payment inert from each
 * showing until a RefreshData call has finished.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using QuaneRen;
using QuaneRen.Globals;
using QuaneRen.Globals.Units;
using QuaneRen.MP2003;
using QuaneRen.MP2003.Globals;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.Globals.CashDesk.MessageService;
using QuaneRen.MP2003.Globals.MessageService;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals.Forms;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    /// <summary>
    /// Child payment window whose whole state comes from the receipt in currentReceipt. Cashier
    /// input is turned into calls on that receipt or on domainService. Every handler except the
    /// status handler checks waitMode first, so input is ignored while a receipt is printing.
    /// </summary>
    public class PaymentForm : ChildBaseForm
    {
        /// <summary>
        /// Starts true and is set true again by ChildShowed. The finally block of RefreshData
        /// clears it, so Payment returns without doing anything until at least one refresh has
        /// completed since the form was shown.
        /// </summary>
        private bool blockPayment = true;
        /// <summary>
        /// Serializes RefreshData calls coming from the status handler, RefreshPaymentForm and
        /// CancelPayment. Monitor locks are reentrant, so a nested RefreshData on the same thread
        /// enters again instead of blocking. That can happen when something raised synchronously
        /// inside the lock calls back into it.
        /// </summary>
        private readonly object refreshDataGuard = new object();

        /// <summary>
        /// Key put into the receipt's ReceiptEnvironment to mark that the automatic warranty print
        /// has already been started for that receipt. The marker lives on the receipt, not on the
        /// form, so it survives repeated refreshes and reopening the form for the same receipt.
        /// </summary>
        private System.Guid IsPrintedWarranty = new System.Guid("{6AA8948B-CE71-414B-8476-493CDDFC67F5}");

        /// <summary>
        /// The two child forms are created once here and kept for the form's lifetime; Init gives
        /// them their back reference. Multi-payment mode is read from the profile only here, so
        /// later profile changes are not picked up by this instance.
        /// </summary>
        public PaymentForm()
        {
            InitializeComponent();
            this.bankTerminalPayment = new BankTerminalPaymentForm();
            this.choiceBankTerminalForm = new ChoiceBankTerminalForm();
            this.IsMultyPayment = this.domainService.CurrentCashProfile.Parameters[CashPvg.MultyPaymentMode];
        }

        /// <summary>
        /// Chooses the receipt again and redraws. The source is tried in this order: the refund
        /// receipt, then the Nulabel receipt, then the slot's current receipt when the slot holds
        /// any. When none applies, currentReceipt stays null and RefreshData closes the payment.
        /// </summary>
        public void RefreshPaymentForm()
        {
            if (this.currentReceipt != null)
            {
                // Delegates compare equal by target and method, so removing a freshly created
                // delegate detaches the earlier subscription. The old receipt then stops
                // refreshing this form.
                this.currentReceipt.StatusChanged -= new Receipt.StatusChangedEventHandler(this.CurrentReceipt_StatusChanged);
            }
            // Cleared first so that, when no source applies below, the form ends up with no
            // receipt rather than the previous one.
            this.currentReceipt = null;

            if (this.IsRefund)
            {
                this.currentReceipt = this.domainService.Market.RefundReceipt;
            }
            else if (this.IsNulabel)
            {
                this.currentReceipt = this.domainService.Market.NulabelReceipt;
            }
            else if (this.domainService.Slots.ReceiptCount > 0)
            {
                this.currentReceipt = this.domainService.Slots.CurrentReceipt;
            }

            if (this.currentReceipt != null)
            {
                this.currentReceipt.StatusChanged += new Receipt.StatusChangedEventHandler(this.CurrentReceipt_StatusChanged);
            }
            this.RefreshData();
            // Runs only when a receipt was found, and only after the display has been refreshed
            // once. blockPayment is therefore already cleared by then.
            if (this.currentReceipt != null) this.currentReceipt.SetPaymentTypeFromRefund();
        }

        /// <summary>
        /// основное обновление формы
        /// </summary>
        private void RefreshData()
        {
            // Main redraw, guarded by refreshDataGuard. The order matters: bank-terminal modes
            // take over first, then UpdateButton and the close check, then the wait state, pending
            // error and question dialogs, button highlighting, sums and messages, and finally the
            // automatic warranty print. After the try block, Payment is started when the receipt
            // requests it. Exceptions in the try are not caught here; the finally block still
            // clears blockPayment and the exception goes to the caller.
            lock (this.refreshDataGuard)
            {
                try
                {
                    #region Отображение информации о формируемом чеке
                    // With no receipt the payment closes. The return leaves the method after the
                    // finally block runs, so the NeedPayment check at the end is skipped.
                    if (this.currentReceipt == null) { this.ClosePayment(); return; }

                    // Profile singleton used below for parameters and colours.
                    CashProfile cashProfile = CashProfile.GetUniqueInstance();

                    // While the receipt waits for a terminal choice, only the choice form is shown
                    // and the rest of this form is not updated. The choice form is opened once and
                    // later refreshes just pump messages. The early return still clears
                    // blockPayment through the finally block.
                    if (this.currentReceipt.IsChoiceBankTerminalMode)
                    {
                        // Отображаем окно выбора банковского терминала
                        if (!this.choiceBankTerminalForm.Visible)
                        {
                            this.choiceBankTerminalForm.Receipt = this.currentReceipt;
                            this.choiceBankTerminalForm.ChildShow(this.ChildInfo);
                        }
                        System.Windows.Forms.Application.DoEvents();
                        // Требуется для комбобокса
                        return;
                    }
                    else
                    {
                        // Closes the choice form once the receipt has left that mode, so it does
                        // not stay over the payment window.
                        if (this.choiceBankTerminalForm.Visible)
                            this.choiceBankTerminalForm.ChildHide();
                    }

                    // While an electronic payment is running, the terminal form takes over. It
                    // receives the receipt on every refresh so it always follows the current one,
                    // and the early return skips the rest of the update.
                    if (this.currentReceipt.IsPaymenting)
                    {
                        #region "Отображаем окно электронной оплаты чека"
                        this.bankTerminalPayment.CurrentReceipt = this.currentReceipt;

                        // Opened only once; later status changes just refresh the window that is
                        // already shown.
                        if (!this.bankTerminalPayment.IsShowed) this.bankTerminalPayment.ChildShow(ChildInfo);
                        this.bankTerminalPayment.RefreshBankTerminalPayment(this.currentReceipt);
                        return;
                        #endregion
                    }
                    else
                    {
                        // Hidden again as soon as the receipt stops paying electronically.
                        if (this.bankTerminalPayment.IsShowed)
                            this.bankTerminalPayment.ChildHide();
                    }

                    // Visibility is set before the close check, so the buttons match the receipt
                    // state even on the pass that closes the form.
                    this.UpdateButton();
                    // The form closes when the receipt was cancelled, or when it is out of payment
                    // mode and either changing a paid receipt is not allowed or the receipt is
                    // still open. Example: with ChangePaymentReceipt on, a receipt that is no
                    // longer open and not in payment mode keeps the form up, and UpdateButton then
                    // shows closeButton.
                    if ((!this.currentReceipt.IsPaymentMode &&
                            (!cashProfile.Parameters[CashPvg.ChangePaymentReceipt] || this.currentReceipt.IsOpen)) ||
                            this.currentReceipt.WasCanceled)
                    {
                        this.ClosePayment();
                        return;
                    }

                    // waitMode follows the printing state on every refresh. Buttons, fast keys and
                    // device messages check it and do nothing while it is true.
                    if (this.currentReceipt.IsPrinting)
                    {
                        this.domainService.ShowWait(this.GetString(18) /* Идет печать чека.*/);
                        this.waitMode = true;
                    }
                    else
                    {
                        this.domainService.HideWait();
                        this.waitMode = false;
                    }
                    #endregion

                    #region Отображение ошибок
                    // A pending print error is shown modally, showing this form first if it is
                    // hidden. For the Message type the cashier's confirm answer is passed back;
                    // for other types buttonOk stays false. ResetPrintErrorInfo receives that
                    // answer, so the dialog is not shown again on the next refresh.
                    if (this.currentReceipt.PrintErrorInfo != "")
                    {
                        if (!this.Visible) this.Show();
                        bool buttonOk = false;
                        MessageForm errorMessageForm = new MessageForm();
                        if (this.currentReceipt.PrintErrorMessageType == MessageType.Message)
                            buttonOk = errorMessageForm.ShowErrorConfirm(this.currentReceipt.PrintErrorInfo);
                        else
                            errorMessageForm.ShowError(this.currentReceipt.PrintErrorInfo);

                        // The dialog is closed only after its result has been read.
                        errorMessageForm.Owner = this;
                        errorMessageForm.Close();

                        this.currentReceipt.ResetPrintErrorInfo(buttonOk);
                    }

                    // A pending payment question is handed, with the receipt itself, to a question
                    // form shown as a child of this form. The receipt object is given to that form
                    // rather than a reset call being made here.
                    if (this.currentReceipt.PaymentQuestion != "")
                    {
                        // Confirm
                        if (!this.Visible) this.Show();

                        ReceiptPaymentQuestionForm paymentQuestionForm = new ReceiptPaymentQuestionForm(this.currentReceipt);
                        paymentQuestionForm.Owner = this;
                        paymentQuestionForm.ChildShow(this.ChildInfo);
                    }

                    // Same pattern as the print error, but always a confirm dialog. The answer
                    // goes to ResetReceiptErrorQuestionInfo.
                    if (this.currentReceipt.ReceiptErrorQuestionInfo != "")
                    {
                        // Confirm
                        if (!this.Visible) this.Show();

                        MessageForm errorMessageForm = new MessageForm();
                        bool buttonOk = errorMessageForm.ShowErrorConfirm(this.currentReceipt.ReceiptErrorQuestionInfo);
                        errorMessageForm.Owner = this;
                        errorMessageForm.Close();

                        this.currentReceipt.ResetReceiptErrorQuestionInfo(buttonOk);
                    }
                    #endregion

                    // Copy of the receipt's enabled payment types, used for Contains and Count
                    // below. paymentTypeValues counts, in panel order, the panel buttons whose
                    // type is in this list. At the current type's button it holds the position of
                    // that button among the usable ones.
                    List<CashDeskPaymentType> payUsesPaymentTypes = new List<CashDeskPaymentType>(this.currentReceipt.UsesPaymentTypes);
                    int paymentTypeValues = 0;

                    #region Активизация кнопок
                    // Walks the panel's Controls in the order Init left them, highlights the
                    // current payment type and resets the colour of every other payment button.
                    foreach (Control control in this.paymentTypePanel.Controls)
                    {
                        // Only controls whose Tag is a payment type take part. Init sets all nine
                        // buttons that way.
                        if (control != null && control.Tag is CashDeskPaymentType)
                        {
                            CashDeskPaymentType paymentType = (CashDeskPaymentType)control.Tag;
                            if (payUsesPaymentTypes.Contains(paymentType))
                                paymentTypeValues++;

                            if (paymentType == this.currentReceipt.CurrentPaymentType)
                            {
                                control.BackColor = cashProfile.Colors[UserColors.TotalSum];

                                if (this.domainService.CurrentCashProfile.Parameters[CashPvg.EnlargePaymentTypesPanel])
                                {
                                    // Scroll offset is the number of usable types after the
                                    // current one, times the 89-pixel button height that
                                    // IsViewButton also uses, capped at the scroll maximum.
                                    // Example: 5 usable types with the current one counted second,
                                    // so paymentTypeValues is 2, gives (5-2)*89 = 267.
                                    int heightPanel = (payUsesPaymentTypes.Count - paymentTypeValues) * 89;
                                    paymentTypePanel.VerticalScroll.Value = heightPanel > paymentTypePanel.VerticalScroll.Maximum ?
                                                                                paymentTypePanel.VerticalScroll.Maximum : heightPanel;
                                }
                            }
                            else
                            {
                                control.BackColor = paymentTypePanel.BackColor;
                            }
                        }
                    }
                    #endregion

                    // Sum entry through the virtual keyboard is possible only when the receipt
                    // lets the payment sum be changed.
                    this.virtualKeyboard.Enabled =this.currentReceipt.IsNeedChangePaymentSum;

                    this.receiptDiscountLabel.MoneyValue = this.currentReceipt.TotalDiscount;
                    // receiptSumLabel is reset to SumForPayment on every refresh. This overwrites
                    // any partially entered amount from SumEnterMessage whenever the receipt
                    // status changes.
                    this.totalSumLabel.MoneyValue = this.currentReceipt.ReceiptSum;
                    this.restSumLabel.MoneyValue = this.currentReceipt.RestSum;
                    this.SetRestBonusInfo();
                    this.paymentedLabel.MoneyValue = this.currentReceipt.PaymentedSum;
                    this.receiptSumLabel.MoneyValue = this.currentReceipt.SumForPayment;
                    this.lblFiscalSum.MoneyValue = this.currentReceipt.ReceiptSumForPrimary;
                    // Non-fiscal part is the receipt total minus its fiscal part. Example:
                    // ReceiptSum 1000 and ReceiptSumForPrimary 700 show 300.
                    this.lblNoFiscalSum.MoneyValue = this.currentReceipt.ReceiptSum - this.currentReceipt.ReceiptSumForPrimary;

                    this.SetMessageLabelValue();
                    // Runs after receiptSumLabel has been set above, because the change is
                    // computed from that label.
                    this.UpdateChange();

                    // Если чек напечатан и еще не печатался гарантийный, то печатаем его
                    if (this.currentReceipt.IsPrinted && this.currentReceipt.NeedPrintWarranty && cashProfile.Parameters[CashPvg.AutoPrintWarrantyTalon])
                    {
                        // The marker is added before printing, so this branch prints at most once
                        // per receipt even though RefreshData runs on every status change. If Add
                        // throws, IsPrinting stays false and nothing is printed.
                        bool IsPrinting = false;
                        Receipt receiptCurrent = this.currentReceipt;                        
                        if (receiptCurrent.ReceiptEnvironment.ContainsKey(this.IsPrintedWarranty) == false)
                        {
                            try
                            {
                                receiptCurrent.ReceiptEnvironment.Add(this.IsPrintedWarranty, true);
                                IsPrinting = true;
                            }
                            catch (Exception)
                            {                                
                            }
                            
                            if (IsPrinting == true)
                            {
                                this.domainService.PrintReceiptWarrany(receiptCurrent, this.Handle);
                            }
                        }
                    }
                }
                finally
                {
                    // Runs on every exit from the try, including the early returns and exceptions,
                    // so any completed or aborted refresh unlocks Payment.
                    this.blockPayment = false;
                }
                // Reached only when the try block did not return, so currentReceipt is not null
                // here. Payment runs while the lock is still held.
                if (this.currentReceipt.NeedPayment) this.Payment();
            }                     
        }

        /// <summary>
        /// Closes the electronic-payment child form and clears the field.
        /// </summary>
        private void CloseBankTerminalPaymentForm(object sender, EventArgs e)
        {
            this.bankTerminalPayment.Close();
            this.bankTerminalPayment = null;
        }

        /// <summary>
        /// Closes the terminal choice child form and clears the field.
        /// </summary>
        private void CloseChoiceBankTerminalForm(object sender, EventArgs e)
        {
            this.choiceBankTerminalForm.Close();
            this.choiceBankTerminalForm = null;
        }

        /// <summary>
        /// Runs on every ChildShowed. Button Tags first hold integer priorities from the profile; a
        /// missing or negative value falls back to the defaults 100 to 108. The buttons are sorted
        /// by those integers, then the Tags are replaced with payment types. Sorting must happen
        /// while the Tags are still ints, because the comparison casts them. Setting them again on
        /// every call is what lets a repeated Init sort again.
        /// </summary>
        private void Init()
        {
            CashProfile cashProfile = CashProfile.GetUniqueInstance();

            this.receiptDiscountLabel.BorderStyle = BorderStyle.None;
            this.totalSumLabel.BorderStyle = BorderStyle.None;
            this.paymentedLabel.BorderStyle = BorderStyle.None;
            this.restSumLabel.BorderStyle = BorderStyle.None;
            this.restBonusSumLabel.BorderStyle = BorderStyle.None;
            this.restSumCashierLabel.BorderStyle = BorderStyle.None;
            this.lblFiscalSum.BorderStyle = BorderStyle.None;
            this.lblNoFiscalSum.BorderStyle = BorderStyle.None;
            this.waitMode = false;
            // Example: Ext10 priority unset gives 100; a value of -3 is also replaced by 100; a
            // value of 5 stays 5 and sorts the cash button before all buttons left at their
            // defaults.
            int priority = this.domainService.CurrentCashProfile.Parameters.GetNumberParameter(CashPvg.Ext10PaymentType_Priority) ?? 100;
            this.cashPaymentButton.Tag = priority < 0 ? 100 : priority;
            priority = this.domainService.CurrentCashProfile.Parameters.GetNumberParameter(CashPvg.Ext11PaymentType_Priority) ?? 101;
            this.cardPaymentButton.Tag = priority < 0 ? 101 : priority;
            priority = this.domainService.CurrentCashProfile.Parameters.GetNumberParameter(CashPvg.Ext12PaymentType_Priority) ?? 102;
            this.processingPaymentButton.Tag = priority < 0 ? 102 : priority;
            priority = this.domainService.CurrentCashProfile.Parameters.GetNumberParameter(CashPvg.Ext13PaymentType_Priority) ?? 103;
            this.creditPaymentButton.Tag = priority < 0 ? 103 : priority;
            priority = this.domainService.CurrentCashProfile.Parameters.GetNumberParameter(CashPvg.Ext14PaymentType_Priority) ?? 104;
            this.bonusPaymentButton.Tag = priority < 0 ? 104 : priority;
            priority = this.domainService.CurrentCashProfile.Parameters.GetNumberParameter(CashPvg.Ext15PaymentType_Priority) ?? 105;
            this.noFiscalPaymentButton.Tag = priority < 0 ? 105 : priority;
            priority = this.domainService.CurrentCashProfile.Parameters.GetNumberParameter(CashPvg.Ext16PaymentType_Priority) ?? 106;
            this.ext1PaymentButton.Tag = priority < 0 ? 106 : priority;
            priority = this.domainService.CurrentCashProfile.Parameters.GetNumberParameter(CashPvg.Ext17PaymentType_Priority) ?? 107;
            this.ext2PaymentButton.Tag = priority < 0 ? 107 : priority;
            priority = this.domainService.CurrentCashProfile.Parameters.GetNumberParameter(CashPvg.Ext18PaymentType_Priority) ?? 108;
            this.ext3PaymentButton.Tag = priority < 0 ? 108 : priority;

            #region Сортировка списка
            // The panel holds only the nine payment buttons, so every Tag is an int here. The list
            // is sorted ascending, then reversed before being re-added, so the highest priority
            // value ends up first in Controls. List.Sort is not stable, so buttons with equal
            // priority keep no guaranteed order.
            List<Control> controls = new List<Control>();
            foreach (Control control in this.paymentTypePanel.Controls) controls.Add(control);
            controls.Sort((c1, c2) => ((int)c1.Tag).CompareTo((int)c2.Tag));
            this.paymentTypePanel.Controls.Clear();
            controls.Reverse();
            this.paymentTypePanel.Controls.AddRange(controls.ToArray());
            #endregion

            // From here on, bonusPaymentButton_Click, RefreshData and the Contains checks rely on
            // each Tag being a CashDeskPaymentType.
            this.cashPaymentButton.Tag = CashDeskPaymentType.Cash;
            this.cardPaymentButton.Tag = CashDeskPaymentType.CreditCard;
            this.bonusPaymentButton.Tag = CashDeskPaymentType.Bonus;
            this.creditPaymentButton.Tag = CashDeskPaymentType.Credit;
            this.noFiscalPaymentButton.Tag = CashDeskPaymentType.NoFiscalSum;
            this.processingPaymentButton.Tag = CashDeskPaymentType.Processing;
            this.ext1PaymentButton.Tag = CashDeskPaymentType.Ext1;
            this.ext2PaymentButton.Tag = CashDeskPaymentType.Ext2;
            this.ext3PaymentButton.Tag = CashDeskPaymentType.Ext3;

            //Загрузка настроек  кнопок
            if (!string.IsNullOrEmpty(this.domainService.CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.CardName_Ext10PaymentType)))
                this.cashPaymentButton.Text = this.domainService.CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.CardName_Ext10PaymentType);
            // A caption is replaced only when the profile string is non-empty; otherwise the
            // designer text stays. The name keys pair with buttons differently from the priority
            // keys above: Ext12 names the bonus button and Ext15 the processing button.
            if (!string.IsNullOrEmpty(this.domainService.CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.CardName_Ext11PaymentType)))
                this.cardPaymentButton.Text = this.domainService.CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.CardName_Ext11PaymentType);
            if (!string.IsNullOrEmpty(this.domainService.CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.CardName_Ext12PaymentType)))
                this.bonusPaymentButton.Text = this.domainService.CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.CardName_Ext12PaymentType);
            if (!string.IsNullOrEmpty(this.domainService.CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.CardName_Ext13PaymentType)))
                this.creditPaymentButton.Text = this.domainService.CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.CardName_Ext13PaymentType);
            if (!string.IsNullOrEmpty(this.domainService.CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.CardName_Ext14PaymentType)))
                this.noFiscalPaymentButton.Text = this.domainService.CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.CardName_Ext14PaymentType);
            if (!string.IsNullOrEmpty(this.domainService.CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.CardName_Ext15PaymentType)))
                this.processingPaymentButton.Text = this.domainService.CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.CardName_Ext15PaymentType);
            if (!string.IsNullOrEmpty(this.domainService.CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.CardName_Ext16PaymentType)))
                this.ext1PaymentButton.Text = this.domainService.CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.CardName_Ext16PaymentType);
            if (!string.IsNullOrEmpty(this.domainService.CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.CardName_Ext17PaymentType)))
                this.ext2PaymentButton.Text = this.domainService.CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.CardName_Ext17PaymentType);
            if (!string.IsNullOrEmpty(this.domainService.CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.CardName_Ext18PaymentType)))
                this.ext3PaymentButton.Text = this.domainService.CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.CardName_Ext18PaymentType);

            //Загрузка иконок
            Image icon = this.domainService.CurrentCashProfile.Parameters.GetImageParameter(CashBPvg.PictureName_Ext10PaymentType);
            // An icon replaces the designer image only when the profile returns one; a null leaves
            // it unchanged. The icon keys follow the same button pairing as the name keys.
            if (icon != null) this.cashPaymentButton.Image = icon;
            icon = this.domainService.CurrentCashProfile.Parameters.GetImageParameter(CashBPvg.PictureName_Ext11PaymentType);
            if (icon != null) this.cardPaymentButton.Image = icon;
            icon = this.domainService.CurrentCashProfile.Parameters.GetImageParameter(CashBPvg.PictureName_Ext12PaymentType);
            if (icon != null) this.bonusPaymentButton.Image = icon;
            icon = this.domainService.CurrentCashProfile.Parameters.GetImageParameter(CashBPvg.PictureName_Ext13PaymentType);
            if (icon != null) this.creditPaymentButton.Image = icon;
            icon = this.domainService.CurrentCashProfile.Parameters.GetImageParameter(CashBPvg.PictureName_Ext14PaymentType);
            if (icon != null) this.noFiscalPaymentButton.Image = icon;
            icon = this.domainService.CurrentCashProfile.Parameters.GetImageParameter(CashBPvg.PictureName_Ext15PaymentType);
            if (icon != null) this.processingPaymentButton.Image = icon;
            icon = this.domainService.CurrentCashProfile.Parameters.GetImageParameter(CashBPvg.PictureName_Ext16PaymentType);
            if (icon != null) this.ext1PaymentButton.Image = icon;
            icon = this.domainService.CurrentCashProfile.Parameters.GetImageParameter(CashBPvg.PictureName_Ext17PaymentType);
            if (icon != null) this.ext2PaymentButton.Image = icon;
            icon = this.domainService.CurrentCashProfile.Parameters.GetImageParameter(CashBPvg.PictureName_Ext18PaymentType);
            if (icon != null) this.ext3PaymentButton.Image = icon;

            // Next and previous payment-type keys are registered for sale receipts, and for
            // refunds only when FullClearOnRefund is set; Nulabel receipts never get them.
            if (!this.IsNulabel)
            {
                if (!this.IsRefund || cashProfile.Parameters[CashPvg.FullClearOnRefund])
                {
                    this.InitFastButton(FastKeys.NextPayment, false);
                    this.InitFastButton(FastKeys.PrevPayment, false);
                }
            }

            this.InitFastButton(this.paymentButton, FastKeys.PaymentApply, false, false, true, true);
            this.InitFastButton(this.cancelButton, FastKeys.PaymentCancel, false, false, true, true);
            this.InitFastButton(this.btnPrintWarranty, FastKeys.PrintPaymentWarranty, false, true, false, true);
            this.InitFastButton(this.btnShowClientAccountsInfo, FastKeys.ShowClientAccountsInfo, false, false, false, false);
            this.InitFastButton(this.btnPrintReceipt, FastKeys.ReceiptPrintEditFlag, false, false, true, true);

            // The exit key is bound to closeButton only when changing a paid receipt is allowed.
            // The button is hidden here and shown later by UpdateButton when the receipt is no
            // longer open. The warranty button below needs currentReceipt, so a receipt must
            // already be assigned when Init runs.
            if (cashProfile.Parameters[CashPvg.ChangePaymentReceipt])
            {
                this.InitFastButton(this.closeButton, FastKeys.ExitPayment, false, false, true, true);
            }

            this.closeButton.Visible = false;

            //Флаг отображения кнопки печати гарантии.
            this.btnPrintWarranty.Visible = ((this.currentReceipt.IsOpen) && (this.currentReceipt.NeedPrintWarranty) && (!cashProfile.Parameters[CashPvg.AutoPrintWarrantyTalon]));

            // Called after every InitFastButton above, so all the buttons configured here are
            // included.
            this.RegisterFastKeys();

            // Back references let the child forms reach this form.
            this.bankTerminalPayment.PaymentForm = this;
            this.choiceBankTerminalForm.PaymentForm = this;
        }

        /// <summary>
        /// Rebuilds the rich message area from the receipt's payment-window messages. Each message
        /// mask is parsed into lines and each line into coloured and styled parts. Every part is
        /// appended at the end through a zero-length selection, so its colour, font and alignment
        /// apply only to the new text. A message that fails to parse appears as its exception text,
        /// and the remaining messages still render.
        /// </summary>
        private void SetMessageLabelValue()
        {
            this.messageLabel.Clear();
            foreach (MessageInfo message in this.currentReceipt.PaymentWindowMessages)
            {
                try
                {
                    TextMaskParser parser = new TextMaskParser(message.Mask);
                    foreach (MaskStringInfo mask in parser.GetStringsInfo(message.Tags))
                    {
                        HorizontalAlignment align = HorizontalAlignment.Left;
                        if (mask.Align == QuaneRen.MP2003.Globals.CashDesk.Align.Center) align = HorizontalAlignment.Center;
                        if (mask.Align == QuaneRen.MP2003.Globals.CashDesk.Align.Right) align = HorizontalAlignment.Right;

                        foreach (MaskStringInfo rart in mask.AllRarts)
                        {
                            this.messageLabel.SelectionStart = this.messageLabel.TextLength;
                            this.messageLabel.SelectionLength = 0;
                            this.messageLabel.SelectionColor = rart.Color;
                            this.messageLabel.SelectionFont = new Font(this.messageLabel.Font, rart.Style);
                            this.messageLabel.SelectionAlignment = align;
                            this.messageLabel.AppendText(rart.Text);
                        }
                        this.messageLabel.AppendText(Environment.NewLine);
                    }
                }
                catch (Exception e)
                {
                    this.messageLabel.SelectionStart = this.messageLabel.TextLength;
                    this.messageLabel.SelectionLength = 0;
                    this.messageLabel.AppendText(e.Message);
                    this.messageLabel.AppendText(Environment.NewLine);
                }
            }
            // The panel is shown only when at least one message produced text.
            this.messagePanel.Visible = (this.messageLabel.Text.Length > 0);
        }

        /// <summary>
        /// Shows the remaining bonus payment. The line is visible only in bonus payment mode, for
        /// an open sale receipt that is neither a refund nor Nulabel. With no mask configured, the
        /// value reads "rest / client bonus" and the colour depends on whether the client's card
        /// can pay. With a mask, the first parsed line supplies style, colour, caption and value.
        /// </summary>
        private void SetRestBonusInfo()
        {
            CashProfile cashProfile = CashProfile.GetUniqueInstance();
            bool restBonusPaymentVisible = cashProfile.Parameters[CashPvg.BonusPaymentMode] &&
                                           this.currentReceipt.IsOpen &&
                                           !this.IsRefund &&
                                           !this.IsNulabel;

            this.restBonusSumLabel.Visible = restBonusPaymentVisible;
            this.restBonusSumCaptionLabel.Visible = restBonusPaymentVisible;

            if (string.IsNullOrEmpty(cashProfile.Parameters.RestBonusPaymentFormMask))
            {
                Money bonusPayment = this.currentReceipt.RestBonusPayment;
                // Without a client on the receipt discount, the second figure is zero. Example:
                // RestBonusPayment 150 and client bonus 500 show both amounts joined by " / ",
                // each formatted by Money.ToString.
                this.restBonusSumLabel.Text = bonusPayment.ToString() + " / " +
                    (this.currentReceipt.ReceiptDiscount != null && this.currentReceipt.ReceiptDiscount.Client != null ?
                        this.currentReceipt.ReceiptDiscount.Client.ClientBonusSumma :
                        new Money(0)).ToString();
                Color fontColor = cashProfile.Colors[UserColors.BarCodingForeground];
                FontStyle fontStyle = FontStyle.Regular;

                // Default colour applies when there is no client. A paying card turns the line
                // green; a card that cannot pay turns it red and struck out.
                if (this.currentReceipt.ReceiptDiscount != null && this.currentReceipt.ReceiptDiscount.Client != null)
                {
                    if (this.currentReceipt.ReceiptDiscount.Client.DCardIsPayment)
                    {
                        fontColor = System.Drawing.Color.Green;
                        fontStyle = FontStyle.Regular;
                    }
                    else
                    {
                        fontColor = System.Drawing.Color.Red;
                        fontStyle = FontStyle.Strikeout;
                    }
                }

                this.restBonusSumLabel.Font = new Font(this.restBonusSumLabel.Font, fontStyle);
                this.restBonusSumCaptionLabel.Font = new Font(this.restBonusSumCaptionLabel.Font, fontStyle);
                this.restBonusSumLabel.ForeColor = fontColor;
                this.restBonusSumCaptionLabel.ForeColor = fontColor;
            }
            else
            {
                // Cleared first, so a parse error or an empty result leaves both labels blank
                // rather than showing stale text.
                this.restBonusSumCaptionLabel.Text = string.Empty;
                this.restBonusSumLabel.Text = string.Empty;
                
                try
                {
                    TextMaskParser parser = new TextMaskParser(cashProfile.Parameters.RestBonusPaymentFormMask);
                    MaskStringInfo[] messages = parser.GetStringsInfo(this.currentReceipt.GetTextMaskTags());
                    if (messages.Length > 0)
                    {
                        // Only the first line of the mask output is used. Its left part becomes
                        // the caption and its right part the value.
                        MaskStringInfo message = messages[0];
                        this.restBonusSumCaptionLabel.Font = new Font(this.restBonusSumCaptionLabel.Font, message.Style);
                        this.restBonusSumLabel.Font = new Font(this.restBonusSumLabel.Font, message.Style);
                        this.restBonusSumCaptionLabel.ForeColor = message.Color;
                        this.restBonusSumLabel.ForeColor = message.Color;
                        this.restBonusSumCaptionLabel.Text = message.LeftPartString;
                        this.restBonusSumLabel.Text = message.RightPartString;
                    }
                }
                catch (Exception exc)
                {
                    Log.Write(exc);
                }

            }
        }

        /// <summary>
        /// Computes the change to hand back. This happens only outside multi-payment mode, with
        /// receipts in the slot, and for an open receipt that is not printing; otherwise restPanel
        /// keeps its previous state. change = entered sum - RestSum + ChangeSum, and the panel
        /// shows only when that is positive. Example: entered 1000, rest 850, change 0 gives 150;
        /// entered 800 gives -50 and hides the panel.
        /// </summary>
        private void UpdateChange()
        {
            CashProfile cashProfile = CashProfile.GetUniqueInstance();

            if (!this.IsMultyPayment && this.domainService.Slots.ReceiptCount > 0 && this.currentReceipt.IsOpen && !this.currentReceipt.IsPrinting)
            {
                this.restSumCashierLabel.BorderStyle = BorderStyle.None;
                this.restPanel.BackColor = cashProfile.Colors[UserColors.TotalSum];
                this.restSumCashierLabel.ForeColor = cashProfile.Colors[UserColors.Background];
                label8.ForeColor = cashProfile.Colors[UserColors.Background];

                Money sumOnShow = this.receiptSumLabel.MoneyValue;

                // For a full-clear refund paid by a bonus type, the entered sum counts as zero, so
                // the change becomes ChangeSum minus RestSum.
                if (this.IsRefund && cashProfile.Parameters[CashPvg.FullClearOnRefund] && this.currentReceipt.IsBonusPaymentType(this.currentReceipt.CurrentPaymentType))
                {
                    sumOnShow = new Money(0);
                }

                Money diff = sumOnShow - this.currentReceipt.RestSum;
                diff += this.currentReceipt.ChangeSum;
                this.restPanel.Visible = (diff > new Money(0));
                this.restSumCashierLabel.MoneyValue = diff;
            }
        }

        /// <summary>
        /// Decides whether a payment type's button fits in the visible window of the panel. The
        /// type must be usable. An enlarged panel shows every usable type, and scrolling is handled
        /// in RefreshData. Otherwise the panel height divided by 89, at least 1, gives the number
        /// of slots, and a window of that size starts at the current type and is shifted back when
        /// it would run past the end. Positions come from the UsesPaymentTypes order, not the panel
        /// order.
        /// </summary>
        private bool IsViewButton(CashDeskPaymentType paymentType)
        {
            List<CashDeskPaymentType> payUsesPaymentTypes = new List<CashDeskPaymentType>(this.currentReceipt.UsesPaymentTypes);            
            if (!payUsesPaymentTypes.Contains(paymentType))
                return false;
            CashProfile profile = this.domainService.CurrentCashProfile;
            if (profile.Parameters[CashPvg.EnlargePaymentTypesPanel])
                return true;

            // Example: height 200 gives floor(200/89) = 2 slots.
            int buttonsCount = (int)System.Math.Floor((double)this.paymentTypePanel.Height / 89.0);
            if (buttonsCount >= payUsesPaymentTypes.Count)
                return true;
            if (buttonsCount < 1)
                buttonsCount = 1;

            // A current type that is not usable hides every button that did not already pass the
            // checks above.
            int startButtonNumber = payUsesPaymentTypes.IndexOf(this.currentReceipt.CurrentPaymentType);
            if (startButtonNumber < 0)
                return false;

            int endButtonNumber = startButtonNumber + buttonsCount - 1;
            // Example with types [A,B,C,D,E] and 2 slots: current E at index 4 gives end 5, which
            // is past the end. start = 4 - (5-5) - 1 = 3 and end = 4, so D and E are shown. With
            // current D, the window is already 3 to 4.
            if (payUsesPaymentTypes.Count < endButtonNumber + 1)
            {
                startButtonNumber = startButtonNumber - (endButtonNumber - payUsesPaymentTypes.Count) - 1;
                if (startButtonNumber < 0)
                    startButtonNumber = 0;

                endButtonNumber = startButtonNumber + buttonsCount - 1;
            }

            if (payUsesPaymentTypes.IndexOf(paymentType) >= startButtonNumber && payUsesPaymentTypes.IndexOf(paymentType) <= endButtonNumber)
                return true;
            else
                return false;
            
        }

        /// <summary>
        /// Sets the visibility and captions of every control from the receipt state and the form
        /// mode. A payment button appears only for an open receipt, when its profile switch allows
        /// it and IsViewButton places it in the window. The bonus button depends on bonus payment
        /// mode instead. The Ext12 switch controls the processing button, Ext14 the non-fiscal
        /// button and Ext15 none.
        /// </summary>
        private void UpdateButton()
        {       
            CashProfile cashProfile = CashProfile.GetUniqueInstance();
            this.cashPaymentButton.Visible = this.currentReceipt.IsOpen &&
                                             cashProfile.Parameters[CashPvg.Ext10PaymentType_AllowUsing] &&
                                             this.IsViewButton(CashDeskPaymentType.Cash);
            this.cardPaymentButton.Visible = this.currentReceipt.IsOpen &&
                                             cashProfile.Parameters[CashPvg.Ext11PaymentType_AllowUsing] &&
                                             this.IsViewButton(CashDeskPaymentType.CreditCard);
            this.processingPaymentButton.Visible = this.currentReceipt.IsOpen &&
                                             cashProfile.Parameters[CashPvg.Ext12PaymentType_AllowUsing] &&
                                             this.IsViewButton(CashDeskPaymentType.Processing);
            this.creditPaymentButton.Visible = this.currentReceipt.IsOpen &&
                                             cashProfile.Parameters[CashPvg.Ext13PaymentType_AllowUsing] &&
                                             this.IsViewButton(CashDeskPaymentType.Credit);
            this.bonusPaymentButton.Visible = this.currentReceipt.IsOpen &&
                                                   cashProfile.Parameters[CashPvg.BonusPaymentMode] &&
                                                   this.IsViewButton(CashDeskPaymentType.Bonus);
            this.noFiscalPaymentButton.Visible = this.currentReceipt.IsOpen &&
                                               cashProfile.Parameters[CashPvg.Ext14PaymentType_AllowUsing] &&
                                               this.IsViewButton(CashDeskPaymentType.NoFiscalSum);
            this.ext1PaymentButton.Visible = this.currentReceipt.IsOpen &&
                                               cashProfile.Parameters[CashPvg.Ext16PaymentType_AllowUsing] &&
                                               this.IsViewButton(CashDeskPaymentType.Ext1);
            this.ext2PaymentButton.Visible = this.currentReceipt.IsOpen &&
                                               cashProfile.Parameters[CashPvg.Ext17PaymentType_AllowUsing] &&
                                               this.IsViewButton(CashDeskPaymentType.Ext2);
            this.ext3PaymentButton.Visible = this.currentReceipt.IsOpen &&
                                               cashProfile.Parameters[CashPvg.Ext18PaymentType_AllowUsing] &&
                                               this.IsViewButton(CashDeskPaymentType.Ext3);
            this.paymentButton.Visible = this.currentReceipt.IsOpen;
            this.closeButton.Visible = !this.currentReceipt.IsOpen;
            this.receiptSumLabel.Visible = this.currentReceipt.IsOpen;
            // A transparent background marks the sum as not editable. The cases are: a refund
            // without full clear, Nulabel, or multi-payment with a type that is neither bonus nor
            // non-fiscal. SumEnterMessage ignores input in these same cases.
            this.receiptSumLabel.BackColor = this.IsRefund && !cashProfile.Parameters[CashPvg.FullClearOnRefund] ||
                this.IsNulabel ||
                (this.IsMultyPayment && !this.currentReceipt.IsBonusPaymentType(this.currentReceipt.CurrentPaymentType) &&
                 !this.currentReceipt.IsNoFiscalPaymentType(this.currentReceipt.CurrentPaymentType)) ? Color.Transparent
                                                                                                                    : Color.White;

            this.label2.Visible = this.currentReceipt.IsOpen;
            this.label3.Visible = this.currentReceipt.IsOpen && !this.IsNulabel && (!this.IsRefund || cashProfile.Parameters[CashPvg.FullClearOnRefund]);
            this.restSumLabel.Visible = this.currentReceipt.IsOpen && !this.IsNulabel && (!this.IsRefund || cashProfile.Parameters[CashPvg.FullClearOnRefund]);

            this.cancelButton.Visible = this.currentReceipt.IsOpen;            
            this.virtualKeyboard.Visible = this.currentReceipt.IsOpen && !this.IsNulabel && (!this.IsRefund || cashProfile.Parameters[CashPvg.FullClearOnRefund]);

            //кнопка печати чека
            this.btnPrintReceipt.Visible = (this.currentReceipt.IsOpen && cashProfile.Parameters[CashPvg.ReceiptPrintEditFlag] && !this.IsRefund && !this.IsNulabel);
            // The two caption literals are swapped with Replace according to IsPrintToQrLink.
            // Replace is case-sensitive, so repeating it on later refreshes changes nothing.
            // Example: with the flag true, the caption holding the capitalised literal gets the
            // negated one, and the next refresh finds no match and leaves it as it is.
            if (this.currentReceipt.IsOpen && !this.IsRefund && !this.IsNulabel && cashProfile.Parameters[CashPvg.ReceiptPrintEditFlag])
            {
                //Если неодбходимо печатать чек, в текст кнопки должо быть "не печатать" и наоборот
                this.btnPrintReceipt.Text = this.btnPrintReceipt.Text.Replace(this.currentReceipt.IsPrintToQrLink ? "Печатать" : "Не печатать",
                                                                              this.currentReceipt.IsPrintToQrLink ? "Не печатать" : "Печатать");
            }

            //Показ панели для разбивки сумм по бюджетам
            this.pnlFiscalNoFiscalSum.Visible = (cashProfile.Parameters[CashPvg.ShowFiscalNoFiscalSum] &&
                                                this.currentReceipt.IsOpen && !this.IsNulabel &&
                                                (!this.IsRefund || cashProfile.Parameters[CashPvg.FullClearOnRefund]));

            this.btnShowClientAccountsInfo.Visible = this.currentReceipt.IsOpen;
            // Информация о бонусах клиента и возможности их полного или частичного использования
            this.SetRestBonusInfo();

            #region отображение панелей
            // Discount, paid-sum and panel areas are shown only for sale receipts and full-clear
            // refunds.
            this.panel1.Visible = !this.IsNulabel && (!this.IsRefund || cashProfile.Parameters[CashPvg.FullClearOnRefund]);
            this.panel2.Visible = !this.IsNulabel && (!this.IsRefund || cashProfile.Parameters[CashPvg.FullClearOnRefund]);
            this.label5.Visible = !this.IsNulabel && (!this.IsRefund || cashProfile.Parameters[CashPvg.FullClearOnRefund]);
            this.receiptDiscountLabel.Visible = !this.IsNulabel && (!this.IsRefund || cashProfile.Parameters[CashPvg.FullClearOnRefund]);
            this.label4.Visible = !this.IsNulabel && (!this.IsRefund || cashProfile.Parameters[CashPvg.FullClearOnRefund]);
            this.paymentedLabel.Visible = !this.IsNulabel && (!this.IsRefund || cashProfile.Parameters[CashPvg.FullClearOnRefund]);
            #endregion

            // Captions are overwritten on every update. For Nulabel, the pay button word is
            // replaced once; later calls no longer find it.
            if (this.IsRefund)
                this.captionLabel.Text =  this.GetString(116) /*Возврат по чеку*/;

            if (this.IsNulabel)
            {
                this.captionLabel.Text =  this.GetString(117) /*Накладная*/;
                this.label2.Text = String.Format("{0}:",this.GetString(85));
                this.paymentButton.Text = this.paymentButton.Text.Replace("Оплатить", "Принять");
            }
        }

        /// <summary>
        /// True while the receipt is printing; set in RefreshData.
        /// </summary>
        private bool waitMode = false;
        private System.Windows.Forms.Panel restPanel;
        private System.Windows.Forms.Label label8;

        private System.Windows.Forms.Label label9;

        #region свойство IsRefund
        /// <summary>
        /// Set by the code that opens the form. Together with isNulabel it selects which market
        /// receipt is used and which controls and keys apply.
        /// </summary>
        private bool isRefund;
		
        public bool IsRefund
        {
            get { return this.isRefund; }
            set { this.isRefund = value; }
        }
        #endregion

        #region свойство IsNulabel
        private bool isNulabel;

        public bool IsNulabel
        {
            get { return this.isNulabel; }
            set { this.isNulabel = value; }
        }
        #endregion

        #region свойство IsMultyPayment
        /// <summary>
        /// Filled from the profile in the constructor. It switches Payment to the multi-currency
        /// dialog and disables the change panel.
        /// </summary>
        private bool isMultyPayment;

        public bool IsMultyPayment
        {
            get { return this.isMultyPayment; }
            set { this.isMultyPayment = value; }
        }
        #endregion

        #region обработчики формы

        /// <summary>
        /// Locks Payment until the next refresh finishes, then configures buttons and keys.
        /// </summary>
        private void PaymentForm_ChildShowed(object sender, EventArgs e)
        {
            this.blockPayment = true;
            this.Init();
        }

        /// <summary>
        /// Assigns the receipt for the current mode and subscribes to it. For sale receipts it also
        /// attaches the discount and article handlers. When the slot is empty, it returns before
        /// any subscription. Sum entry is attached for every mode except Nulabel, which matches the
        /// detach rules in FormDeactivated.
        /// </summary>
        private void PaymentForm_FormActivated(object sender, EventArgs e)
        {
            if (this.IsRefund)
            {
                this.currentReceipt = this.domainService.Market.RefundReceipt;
            }
            else if (this.IsNulabel)
            {
                this.currentReceipt = this.domainService.Market.NulabelReceipt;
            }
            else
            {
                if (this.domainService.Slots.ReceiptCount == 0)
                    return;

                this.currentReceipt = this.domainService.Slots.CurrentReceipt;

                this.deviceManager.DiscountMessage += new DeviceManager.DiscountMessageEventHandler(deviceManager_DiscountMessage);
                this.deviceManager.ArticleMessage += new DeviceManager.ArticleMessageEventHandler(deviceManager_ArticleMessage);
            }

            // AutoScroll lets RefreshData move the enlarged panel to the current button.
            if (this.domainService.CurrentCashProfile.Parameters[CashPvg.EnlargePaymentTypesPanel])
            {
                this.paymentTypePanel.AutoScroll = true;
            }

            this.currentReceipt.StatusChanged += new Receipt.StatusChangedEventHandler(this.CurrentReceipt_StatusChanged);
            if(!this.IsNulabel)
                this.deviceManager.SumEnterMessage += new DeviceManager.SumEnterMessageEventHandler(deviceManager_SumEnterMessage);
        }

        /// <summary>
        /// Setting breakRefreshData first ends any wait loop in CurrentReceipt_StatusChanged, so
        /// the thread raising the event is released while the form goes inactive. The detach
        /// conditions mirror those used in FormActivated.
        /// </summary>
        private void PaymentForm_FormDeactivated(object sender, EventArgs e)
        {
            this.breakRefreshData = true;
            if (!this.IsRefund && !this.IsNulabel)
            {
                this.deviceManager.DiscountMessage -= new DeviceManager.DiscountMessageEventHandler(deviceManager_DiscountMessage);
                this.deviceManager.ArticleMessage -= new DeviceManager.ArticleMessageEventHandler(deviceManager_ArticleMessage);
            }
            if (this.currentReceipt != null)
            {
                this.currentReceipt.StatusChanged -= new Receipt.StatusChangedEventHandler(this.CurrentReceipt_StatusChanged);
            }
            if(!this.IsNulabel)
                this.deviceManager.SumEnterMessage -= new DeviceManager.SumEnterMessageEventHandler(deviceManager_SumEnterMessage);
            this.domainService.HideWait();
        }

        /// <summary>
        /// Delegate signatures used to marshal device messages onto the UI thread through Invoke.
        /// </summary>
        private delegate void ArticleMessageDelegate(DeviceManager.StringMessageEventArgs e);

        /// <summary>
        /// An article scanned after the receipt has closed, or when the slot is empty, closes the
        /// payment and is forwarded to the owning ReceiptBodyForm. With any other owner, or while
        /// the receipt is open, the message is dropped.
        /// </summary>
        private void ArticleMessage(DeviceManager.StringMessageEventArgs e)
        {
            if (this.waitMode)
                return;

            ReceiptBodyForm receiptBodyForm = this.ownerForm as ReceiptBodyForm;

            if (!this.currentReceipt.IsOpen || this.domainService.Slots.ReceiptCount == 0)
            {
                if (receiptBodyForm != null)
                {
                    this.ClosePayment();
                    receiptBodyForm.ArticleMessage(e);
                }
            }
        }

        /// <summary>
        /// Invoke blocks the device thread until the UI thread has handled the message.
        /// </summary>
        private void deviceManager_ArticleMessage(object sender, DeviceManager.StringMessageEventArgs e)
        {
            if (this.InvokeRequired)
            {
                ArticleMessageDelegate dl = new ArticleMessageDelegate(this.ArticleMessage);
                this.Invoke(dl, new object[] { e });
            }
            else
                this.ArticleMessage(e);
        }

        private delegate void SumEnterMessageDelegate(DeviceManager.StringMessageEventArgs e);

        /// <summary>
        /// Sum entry is ignored while printing, for a closed or absent receipt, when the sum cannot
        /// be changed, and in the read-only cases that UpdateButton shows as transparent. A message
        /// that is not a piece starts the amount again from zero; a piece is appended to what is
        /// already there. The change panel is recomputed immediately, without a full refresh.
        /// </summary>
        private void SumEnterMessage(DeviceManager.StringMessageEventArgs e)
        {
            if (this.waitMode || !this.currentReceipt.IsOpen || this.domainService.Slots.ReceiptCount == 0|| !this.currentReceipt.IsNeedChangePaymentSum
                || (this.IsRefund && !this.domainService.CurrentCashProfile.Parameters[CashPvg.FullClearOnRefund]) || this.IsNulabel
                || (this.IsMultyPayment && !this.currentReceipt.IsBonusPaymentType(this.currentReceipt.CurrentPaymentType) &&
                !this.currentReceipt.IsNoFiscalPaymentType(this.currentReceipt.CurrentPaymentType)))
            {
                return;
            }

            if (!e.PieceOfMessage) this.receiptSumLabel.MoneyValue = new Money(0);
            this.receiptSumLabel.AddString(e.Message);
            this.UpdateChange();
        }

        private void deviceManager_SumEnterMessage(object sender, DeviceManager.StringMessageEventArgs e)
        {
            if (this.InvokeRequired)
            {
                SumEnterMessageDelegate dl = new SumEnterMessageDelegate(this.SumEnterMessage);
                this.Invoke(dl, new object[] { e });
            }
            else
                this.SumEnterMessage(e);
        }

        /// <summary>
        /// Shared Click handler for all nine payment buttons. It only sets the receipt's
        /// CurrentPaymentType from the button Tag; this method does not redraw, so the highlight
        /// changes on a later RefreshData.
        /// </summary>
        private void bonusPaymentButton_Click(object sender, EventArgs e)
        {
            if (this.waitMode)
                return;

            if (this.domainService.Slots.ReceiptCount == 0)
            {
                this.ClosePayment();
                return;
            }

            FlatButton button = sender as FlatButton;
            if (button == null)
                return;

            if (!(button.Tag is CashDeskPaymentType)) 
                return;
            
            CashDeskPaymentType paymentType = (CashDeskPaymentType)button.Tag;
            this.currentReceipt.CurrentPaymentType = paymentType;
        }

        private delegate void RefreshDataDelegate();

        /// <summary>
        /// When raised off the UI thread, RefreshData is queued on the root form. The raising
        /// thread then polls every 20 ms until the refresh has run or deactivation sets
        /// breakRefreshData. Exceptions raised while queueing or while refreshing on the same
        /// thread are logged, not passed on.
        /// </summary>
        private void CurrentReceipt_StatusChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.RootForm.InvokeRequired)
                {
                    RefreshDataDelegate dl = new RefreshDataDelegate(this.RefreshData);
                    this.breakRefreshData = false;
                    IAsyncResult ar = this.RootForm.BeginInvoke(dl);
                    while (!ar.IsCompleted && !breakRefreshData)
                        System.Threading.Thread.Sleep(20);
                }
                else
                    this.RefreshData();
            }
            catch (Exception exc)
            {
                Log.Write(exc);
            }
        }

        /// <summary>
        /// The first matching key handles the press and commits the event. Each key works only in
        /// the state where its button would apply: an open receipt for navigation, pay and cancel,
        /// a closed one for exit, and visible buttons for warranty, accounts and the print flag. An
        /// empty slot closes the payment for sale receipts only.
        /// </summary>
        private void PaymentForm_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e)
        {
            if (this.waitMode)
                return;

            if (this.domainService.Slots.ReceiptCount == 0 && this.currentReceipt.Type != CashDeskSys.Domain.Receipt.ReceiptType.Refund &&
                currentReceipt.Type != CashDeskSys.Domain.Receipt.ReceiptType.Nulabel)
            {
                this.ClosePayment();
                e.IsCommit = true;
                return;
            }

            CashProfile cashProfile = CashProfile.GetUniqueInstance();

            if (e.Key == cashProfile.CashFastKeys[FastKeys.NextPayment].Key && this.currentReceipt.IsOpen)
            {
                this.currentReceipt.NextPaymentType();
                e.IsCommit = true;
                return;
            }

            if (e.Key == cashProfile.CashFastKeys[FastKeys.PrevPayment].Key && this.currentReceipt.IsOpen)
            {
                this.currentReceipt.PreviousPaymentType();
                e.IsCommit = true;
                return;
            }

            if (e.Key == cashProfile.CashFastKeys[FastKeys.PaymentApply].Key && this.currentReceipt.IsOpen)
            {
                this.Payment();
                e.IsCommit = true;
                return;
            }

            if (e.Key == cashProfile.CashFastKeys[FastKeys.PaymentCancel].Key && this.currentReceipt.IsOpen)
            {
                this.CancelPayment();
                e.IsCommit = true;
                return;
            }

            if (e.Key == cashProfile.CashFastKeys[FastKeys.ExitPayment].Key && !this.currentReceipt.IsOpen)
            {
                this.ClosePayment();
                e.IsCommit = true;
                return;
            }

            if (e.Key == cashProfile.CashFastKeys[FastKeys.PrintPaymentWarranty].Key && this.btnPrintWarranty.Visible)
            {
                this.PrintWarranty();
                e.IsCommit = true;
                return;
            }

            if (e.Key == cashProfile.CashFastKeys[FastKeys.ShowClientAccountsInfo].Key && this.btnShowClientAccountsInfo.Visible)
            {
                this.ShowClientAccountsInfo();
                e.IsCommit = true;
                return;
            }

            if (e.Key == cashProfile.CashFastKeys[FastKeys.ReceiptPrintEditFlag].Key && this.btnPrintReceipt.Visible)
            {
                this.PrintReceiptEditFlag();
                e.IsCommit = true;
                return;
            }
        }

        private void paymentButton_Click(object sender, EventArgs e)
        {
            if (this.waitMode)
                return;
            this.Payment();
        }

        /// <summary>
        /// Sends the payment to domainService. An empty slot closes sale receipts, and nothing
        /// happens until blockPayment is cleared. Multi-payment sale and refund receipts paid by a
        /// type that is neither bonus nor non-fiscal go through the multi-currency dialog. Outside
        /// multi-payment, a cash sale with change offered goes through the two-currency dialog.
        /// Every other case pays the entered sum directly.
        /// </summary>
        private void Payment()
        {
            if (this.domainService.Slots.ReceiptCount == 0 && this.currentReceipt.Type != CashDeskSys.Domain.Receipt.ReceiptType.Refund
                && this.currentReceipt.Type != CashDeskSys.Domain.Receipt.ReceiptType.Nulabel)
            {
                this.ClosePayment();
                return;
            }

            if (this.blockPayment)
                return;

            if (this.IsMultyPayment)
            {
                if (this.currentReceipt.Type == CashDeskSys.Domain.Receipt.ReceiptType.Sell ||
                    this.currentReceipt.Type == CashDeskSys.Domain.Receipt.ReceiptType.Refund)
                {
                    if (!this.currentReceipt.IsBonusPaymentType(this.currentReceipt.CurrentPaymentType) && !this.currentReceipt.IsNoFiscalPaymentType(this.currentReceipt.CurrentPaymentType))
                    {
                        // In multi-payment mode the entered sum may not exceed what is still due.
                        // Example: entered 1200, rest 1000, change 0 gives 200 > 0, so error
                        // message 1033 is shown and nothing is paid.
                        Money diff = this.receiptSumLabel.MoneyValue - this.currentReceipt.RestSum;
                        diff += this.currentReceipt.ChangeSum;
                        if (diff > new Money(0))
                        {
                            this.domainService.ShowDomainMessage(MessageType.Error, CashDeskSysStrings.GetString(1033));
                            return;
                        }
                        // The dialog gets the amount as DecimalAmount / 100, and its result is
                        // multiplied by 100 back into Money. Example: DecimalAmount 12345 opens
                        // the dialog with 123.45, and a confirmed 123.45 pays Money(12345). The
                        // second argument tells the dialog whether the current type is cash.
                        EnterMultyCurrencyPaymentForm mcuce = new EnterMultyCurrencyPaymentForm(
                            this.receiptSumLabel.MoneyValue.DecimalAmount / 100, this.currentReceipt.CurrentPaymentType == CashDeskPaymentType.Cash, this.currentReceipt.Type);
                        mcuce.ChildShow(this.ChildInfo);
                        if (!mcuce.IsOk)
                            return;

                        this.domainService.PaymentReceipt(this.currentReceipt, new Money(mcuce.CurentSumPayment * 100),
                            mcuce.GetSummsEnter(), 
                            mcuce.GetDeliverySummsEnter());
                    }
                    else
                        this.domainService.PaymentReceipt(this.currentReceipt, this.receiptSumLabel.MoneyValue, null, null);
                }
                else
                    this.domainService.PaymentReceipt(this.currentReceipt, this.receiptSumLabel.MoneyValue, null, null);
            }
            else
            {
                if (this.domainService.CurrentCashProfile.Parameters[CashPvg.OfferChangePaymentMode] &&
                    this.currentReceipt.CurrentPaymentType == CashDeskPaymentType.Cash &&
                    this.currentReceipt.Type == CashDeskSys.Domain.Receipt.ReceiptType.Sell &&
                    this.currentReceipt.RestSum != new Money(0) && this.receiptSumLabel.MoneyValue != new Money(0))
                {
                    // Entering more than the rest is rejected on this path. Example: rest 800 with
                    // 500 entered opens the dialog, while 900 entered shows error 1033.
                    if (this.receiptSumLabel.MoneyValue > this.currentReceipt.RestSum)
                    {
                        this.domainService.ShowDomainMessage(MessageType.Error, CashDeskSysStrings.GetString(1033));
                        return;
                    }
                    EnterTwoCurrencyPaymentForm etcpf = new EnterTwoCurrencyPaymentForm(this.receiptSumLabel.MoneyValue.DecimalAmount / 100);
                    etcpf.ChildShow(this.ChildInfo);
                    if (etcpf.IsOk)
                        this.domainService.PaymentReceipt(this.currentReceipt, new Money(etcpf.AllEnterSumm * 100), null, null);
                }
                else
                    this.domainService.PaymentReceipt(this.currentReceipt, this.receiptSumLabel.MoneyValue, null, null);
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            if (this.waitMode)
                return;
            this.CancelPayment();
        }

        /// <summary>
        /// An empty slot closes the payment. Otherwise the cancel dialog gets the form's mode
        /// flags, and after it returns the form redraws; a cancelled receipt then closes the form
        /// through the WasCanceled check.
        /// </summary>
        private void CancelPayment()
        {
            if (this.domainService.Slots.ReceiptCount == 0)
            {
                this.ClosePayment();
                return;
            }

            CancelReceiptForm cancelReceiptForm = new QuaneRen.MP2003.CashDesk.CashDeskGUI.CancelReceiptForm();
            cancelReceiptForm.IsRefund = this.IsRefund;
            cancelReceiptForm.IsNulabel = this.IsNulabel;
            cancelReceiptForm.ChildShow(this.ChildInfo);

            this.RefreshData();
        }

        /// <summary>
        /// The receipt is cleared and the form left before the receipt Type selects which mode to
        /// leave. The refund and Nulabel modes each also leave the extended menu. With no receipt,
        /// only Exit runs.
        /// </summary>
        private void ClosePayment()
        {
            if (this.currentReceipt == null)
            {
                Exit();
                return;
            }
            this.currentReceipt.ClearReceiptData();
            this.Exit();

            if (this.currentReceipt.Type == CashDeskSys.Domain.Receipt.ReceiptType.Refund)
            {
                this.domainService.ExitRefundReceipt();
                this.domainService.ExitExtendedMenu();
            }
            if (this.currentReceipt.Type == CashDeskSys.Domain.Receipt.ReceiptType.Nulabel)
            {
                this.domainService.ExitNulabelReceipt();
                this.domainService.ExitExtendedMenu();
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            if (this.waitMode)
                return;
            this.ClosePayment();
        }

        #region Обработчики внешних сообщений
        private delegate void DiscountMessageDelegate(DeviceManager.StringMessageEventArgs e);

        private void deviceManager_DiscountMessage(object sender, DeviceManager.StringMessageEventArgs e)
        {
            if (this.InvokeRequired)
            {
                DiscountMessageDelegate dl = new DiscountMessageDelegate(this.DiscountMessage);
                this.Invoke(dl, new object[] { e });
            }
            else
                this.DiscountMessage(e);
        }

        /// <summary>
        /// Discount input from keyboard devices is ignored. The device of any other message is
        /// remembered. Once the receipt is closed or the slot is empty, the message is forwarded to
        /// an owning ReceiptBodyForm after closing the payment. Otherwise only a complete,
        /// non-empty message loads a discount card on the current receipt.
        /// </summary>
        private void DiscountMessage(DeviceManager.StringMessageEventArgs e)
        {
            if(this.waitMode)
                return;

            if (e.Device.DeviceType == Devices.DeviceType.KeyBoard)
                return;

            this.discountDevice = e.Device;
            ReceiptBodyForm receiptBodyForm = this.ownerForm as ReceiptBodyForm;

            if (!this.currentReceipt.IsOpen || this.domainService.Slots.ReceiptCount == 0)
            {
                if (receiptBodyForm != null)
                {
                    this.ClosePayment();
                    receiptBodyForm.DiscountMessage(e);
                    return;
                }
            }
            if (!e.PieceOfMessage)
            {
                if (e.Message == "")
                    return;
                this.currentReceipt.LoadDiscountCard(e.Message, this.discountDevice, true);
            }
        }

        #endregion

        /// <summary>
        /// Hides this child form, tells the domain service that payment has ended, and closes any
        /// open message forms.
        /// </summary>
        private void Exit()
        {
            this.ChildHide();
            this.domainService.PaymentExit();
            this.domainService.CloseAllMessageForm();
        }

        /// <summary>
        /// The virtual keyboard opens with the amount currently shown as entered.
        /// </summary>
        private void virtualKeyboard_Click(object sender, EventArgs e)
        {
            if (this.waitMode)
                return;
            this.domainService.VirtualMoneyKeyboard(this.receiptSumLabel.MoneyValue);
        }
        #endregion

        /// <summary>
        /// Hides and closes both child forms. It runs from FormClosed and again from Dispose.
        /// </summary>
        private void ClearResource()
        {
            this.bankTerminalPayment.ChildHide();
            this.bankTerminalPayment.Close();	
            this.choiceBankTerminalForm.ChildHide();
            this.choiceBankTerminalForm.Close();
        }

        /// <summary>
        /// Last non-keyboard device that sent a discount message; it is passed to LoadDiscountCard.
        /// </summary>
        private CashProfile.Device discountDevice;

        private void PaymentForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.ClearResource();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ClearResource();
            }
            base.Dispose(disposing);

        }

        private BankTerminalPaymentForm bankTerminalPayment;

        private ChoiceBankTerminalForm choiceBankTerminalForm;

        /// <summary>
        /// Receipt being paid. It is null until RefreshPaymentForm or FormActivated assigns one.
        /// Most handlers use it without a null check.
        /// </summary>
        private Receipt currentReceipt;

        /// <summary>
        /// A zero paid sum is drawn in the regular style with the BarCodingForeground colour; any
        /// other amount is bold in the Background colour. label4 copies both, so caption and value
        /// always match.
        /// </summary>
        private void paymentedLabel_TextChanged(object sender, EventArgs e)
        {
            CashProfile cashProfile = CashProfile.GetUniqueInstance();
            this.paymentedLabel.ForeColor = (this.paymentedLabel.MoneyValue == new Money(0) ? 
                cashProfile.Colors[UserColors.BarCodingForeground] : 
                cashProfile.Colors[UserColors.Background]);

            this.paymentedLabel.Font = (this.paymentedLabel.MoneyValue == new Money(0) ?
                new Font(this.paymentedLabel.Font, FontStyle.Regular) :
                new Font(this.paymentedLabel.Font, FontStyle.Bold));
            this.label4.ForeColor = this.paymentedLabel.ForeColor;
            this.label4.Font = this.paymentedLabel.Font;
        }

        private void btnPrintWarranty_Click(object sender, EventArgs e)
        {
            if (this.waitMode)
                return;
            this.PrintWarranty();
        }

        /// <summary>
        /// Prints the warranty for the current receipt on demand. It is reached only while
        /// btnPrintWarranty is visible, and does not set the ReceiptEnvironment marker.
        /// </summary>
        private void PrintWarranty()
        {
            this.domainService.PrintReceiptWarrany(this.currentReceipt, this.Handle);
        }

        private void btnPrintReceipt_Click(object sender, EventArgs e)
        {
            if (this.waitMode)
                return;
            this.PrintReceiptEditFlag();
        }

        /// <summary>
        /// Toggles QR-link printing and redraws the buttons immediately, so the caption swap in
        /// UpdateButton follows the new value.
        /// </summary>
        private void PrintReceiptEditFlag()
        {
            this.currentReceipt.IsPrintToQrLink = !this.currentReceipt.IsPrintToQrLink;
            this.UpdateButton();
        }

        private void btnShowClientAccountsInfo_Click(object sender, EventArgs e)
        {
            if (this.waitMode)
                return;
            this.ShowClientAccountsInfo();
        }

        private void ShowClientAccountsInfo()
        {
            // Passes the amount currently entered along with the receipt.
            this.domainService.ShowClientAccountsInfo(this.currentReceipt, this.receiptSumLabel.MoneyValue);
        }

        private Label restBonusSumCaptionLabel;
        private FlatButton processingPaymentButton;
        private FlatButton btnPrintReceipt;
        protected FlatButton btnShowClientAccountsInfo;
        private Panel pnlFiscalNoFiscalSum;
        private Label label7;
        private MoneyLabel lblFiscalSum;
        private MoneyLabel lblNoFiscalSum;
        private Panel panel5;
        private Label restBonusSumLabel;
        private RichLabel messageLabel;

        private FlatButton ext3PaymentButton;
        private FlatButton ext2PaymentButton;
        private FlatButton ext1PaymentButton;
        private FlatButton btnPrintWarranty;

        /// <summary>
        /// Set by FormDeactivated to end the polling loop in CurrentReceipt_StatusChanged; cleared
        /// before each queued refresh.
        /// </summary>
        private bool breakRefreshData = false;

        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label1;
        private FlatButton cardPaymentButton;
        private FlatButton cashPaymentButton;
        private FlatButton bonusPaymentButton;
        private FlatButton paymentButton;
        private MoneyLabel receiptSumLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private MoneyLabel receiptDiscountLabel;
        private MoneyLabel totalSumLabel;
        private MoneyLabel paymentedLabel;
        private MoneyLabel restSumLabel;
        private System.Windows.Forms.Panel panel3;
        /// <summary>
        /// Holds exactly the nine payment buttons. Init re-sorts them, and RefreshData scrolls this
        /// panel when it is enlarged.
        /// </summary>
        private System.Windows.Forms.Panel paymentTypePanel;
        private System.Windows.Forms.Panel panel1;
        private MoneyLabel restSumCashierLabel;
        private FlatButton closeButton;
        private FlatButton cancelButton;
        private FlatButton creditPaymentButton;
        private FlatButton noFiscalPaymentButton;
        protected FlatButton virtualKeyboard;
        private System.Windows.Forms.Panel messagePanel;
        private System.Windows.Forms.Panel panel4;

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. All nine payment buttons share bonusPaymentButton_Click, and they are
        /// added to paymentTypePanel in a fixed order that Init later sorts again. Sizes, texts and
        /// money limits come from the resource file. The SetChildIndex calls set the stacking order
        /// of the top-level controls.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PaymentForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.paymentTypePanel = new System.Windows.Forms.Panel();
            this.ext3PaymentButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.ext2PaymentButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.ext1PaymentButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.noFiscalPaymentButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.bonusPaymentButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.creditPaymentButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.processingPaymentButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.cardPaymentButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.cashPaymentButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.paymentButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.receiptSumLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.receiptDiscountLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.totalSumLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.paymentedLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.restSumLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.restPanel = new System.Windows.Forms.Panel();
            this.restSumCashierLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label8 = new System.Windows.Forms.Label();
            this.closeButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.cancelButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.virtualKeyboard = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.messagePanel = new System.Windows.Forms.Panel();
            this.messageLabel = new RichLabel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.restBonusSumCaptionLabel = new System.Windows.Forms.Label();
            this.btnPrintReceipt = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.btnShowClientAccountsInfo = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.pnlFiscalNoFiscalSum = new System.Windows.Forms.Panel();
            this.lblFiscalSum = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label9 = new System.Windows.Forms.Label();
            this.lblNoFiscalSum = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label7 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.restBonusSumLabel = new System.Windows.Forms.Label();
            this.btnPrintWarranty = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.topButtonPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.paymentTypePanel.SuspendLayout();
            this.panel3.SuspendLayout();
            this.restPanel.SuspendLayout();
            this.messagePanel.SuspendLayout();
            this.pnlFiscalNoFiscalSum.SuspendLayout();
            this.panel5.SuspendLayout();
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
            // topButtonPanel
            // 
            this.topButtonPanel.Controls.Add(this.btnPrintWarranty);
            // 
            // infoPanel
            // 
            this.infoPanel.Controls.Add(this.btnPrintReceipt);
            this.infoPanel.Controls.Add(this.cancelButton);
            this.infoPanel.Controls.Add(this.closeButton);
            this.infoPanel.Controls.Add(this.paymentButton);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.paymentTypePanel);
            this.panel1.Controls.Add(this.panel3);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // paymentTypePanel
            // 
            this.paymentTypePanel.Controls.Add(this.ext3PaymentButton);
            this.paymentTypePanel.Controls.Add(this.ext2PaymentButton);
            this.paymentTypePanel.Controls.Add(this.ext1PaymentButton);
            this.paymentTypePanel.Controls.Add(this.noFiscalPaymentButton);
            this.paymentTypePanel.Controls.Add(this.bonusPaymentButton);
            this.paymentTypePanel.Controls.Add(this.creditPaymentButton);
            this.paymentTypePanel.Controls.Add(this.processingPaymentButton);
            this.paymentTypePanel.Controls.Add(this.cardPaymentButton);
            this.paymentTypePanel.Controls.Add(this.cashPaymentButton);
            resources.ApplyResources(this.paymentTypePanel, "paymentTypePanel");
            this.paymentTypePanel.Name = "paymentTypePanel";
            // 
            // ext3PaymentButton
            // 
            this.ext3PaymentButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.ext3PaymentButton, "ext3PaymentButton");
            this.ext3PaymentButton.Name = "ext3PaymentButton";
            this.ext3PaymentButton.TabStop = false;
            this.ext3PaymentButton.Click += new System.EventHandler(this.bonusPaymentButton_Click);
            // 
            // ext2PaymentButton
            // 
            this.ext2PaymentButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.ext2PaymentButton, "ext2PaymentButton");
            this.ext2PaymentButton.Name = "ext2PaymentButton";
            this.ext2PaymentButton.TabStop = false;
            this.ext2PaymentButton.Click += new System.EventHandler(this.bonusPaymentButton_Click);
            // 
            // ext1PaymentButton
            // 
            this.ext1PaymentButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.ext1PaymentButton, "ext1PaymentButton");
            this.ext1PaymentButton.Name = "ext1PaymentButton";
            this.ext1PaymentButton.TabStop = false;
            this.ext1PaymentButton.Click += new System.EventHandler(this.bonusPaymentButton_Click);
            // 
            // noFiscalPaymentButton
            // 
            this.noFiscalPaymentButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.noFiscalPaymentButton, "noFiscalPaymentButton");
            this.noFiscalPaymentButton.Name = "noFiscalPaymentButton";
            this.noFiscalPaymentButton.TabStop = false;
            this.noFiscalPaymentButton.Click += new System.EventHandler(this.bonusPaymentButton_Click);
            // 
            // bonusPaymentButton
            // 
            this.bonusPaymentButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.bonusPaymentButton, "bonusPaymentButton");
            this.bonusPaymentButton.Name = "bonusPaymentButton";
            this.bonusPaymentButton.TabStop = false;
            this.bonusPaymentButton.Click += new System.EventHandler(this.bonusPaymentButton_Click);
            // 
            // creditPaymentButton
            // 
            this.creditPaymentButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.creditPaymentButton, "creditPaymentButton");
            this.creditPaymentButton.Name = "creditPaymentButton";
            this.creditPaymentButton.TabStop = false;
            this.creditPaymentButton.Click += new System.EventHandler(this.bonusPaymentButton_Click);
            // 
            // processingPaymentButton
            // 
            this.processingPaymentButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.processingPaymentButton, "processingPaymentButton");
            this.processingPaymentButton.Name = "processingPaymentButton";
            this.processingPaymentButton.TabStop = false;
            this.processingPaymentButton.Click += new System.EventHandler(this.bonusPaymentButton_Click);
            // 
            // cardPaymentButton
            // 
            this.cardPaymentButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.cardPaymentButton, "cardPaymentButton");
            this.cardPaymentButton.Name = "cardPaymentButton";
            this.cardPaymentButton.TabStop = false;
            this.cardPaymentButton.Click += new System.EventHandler(this.bonusPaymentButton_Click);
            // 
            // cashPaymentButton
            // 
            this.cashPaymentButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.cashPaymentButton, "cashPaymentButton");
            this.cashPaymentButton.Name = "cashPaymentButton";
            this.cashPaymentButton.TabStop = false;
            this.cashPaymentButton.Click += new System.EventHandler(this.bonusPaymentButton_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.label1);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // paymentButton
            // 
            this.paymentButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.paymentButton, "paymentButton");
            this.paymentButton.Name = "paymentButton";
            this.paymentButton.TabStop = false;
            this.paymentButton.Click += new System.EventHandler(this.paymentButton_Click);
            // 
            // receiptSumLabel
            // 
            resources.ApplyResources(this.receiptSumLabel, "receiptSumLabel");
            this.receiptSumLabel.BackColor = System.Drawing.Color.White;
            this.receiptSumLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.receiptSumLabel.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("receiptSumLabel.MaxMoneyValue")));
            this.receiptSumLabel.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("receiptSumLabel.MoneyValue")));
            this.receiptSumLabel.Name = "receiptSumLabel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // receiptDiscountLabel
            // 
            resources.ApplyResources(this.receiptDiscountLabel, "receiptDiscountLabel");
            this.receiptDiscountLabel.BackColor = System.Drawing.Color.Transparent;
            this.receiptDiscountLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.receiptDiscountLabel.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("receiptDiscountLabel.MaxMoneyValue")));
            this.receiptDiscountLabel.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("receiptDiscountLabel.MoneyValue")));
            this.receiptDiscountLabel.Name = "receiptDiscountLabel";
            // 
            // totalSumLabel
            // 
            resources.ApplyResources(this.totalSumLabel, "totalSumLabel");
            this.totalSumLabel.BackColor = System.Drawing.Color.Transparent;
            this.totalSumLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.totalSumLabel.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("totalSumLabel.MaxMoneyValue")));
            this.totalSumLabel.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("totalSumLabel.MoneyValue")));
            this.totalSumLabel.Name = "totalSumLabel";
            // 
            // paymentedLabel
            // 
            resources.ApplyResources(this.paymentedLabel, "paymentedLabel");
            this.paymentedLabel.BackColor = System.Drawing.Color.Transparent;
            this.paymentedLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.paymentedLabel.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("paymentedLabel.MaxMoneyValue")));
            this.paymentedLabel.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("paymentedLabel.MoneyValue")));
            this.paymentedLabel.Name = "paymentedLabel";
            this.paymentedLabel.TextChanged += new System.EventHandler(this.paymentedLabel_TextChanged);
            // 
            // restSumLabel
            // 
            resources.ApplyResources(this.restSumLabel, "restSumLabel");
            this.restSumLabel.BackColor = System.Drawing.Color.Transparent;
            this.restSumLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.restSumLabel.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("restSumLabel.MaxMoneyValue")));
            this.restSumLabel.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("restSumLabel.MoneyValue")));
            this.restSumLabel.Name = "restSumLabel";
            // 
            // restPanel
            // 
            resources.ApplyResources(this.restPanel, "restPanel");
            this.restPanel.Controls.Add(this.restSumCashierLabel);
            this.restPanel.Controls.Add(this.label8);
            this.restPanel.Name = "restPanel";
            // 
            // restSumCashierLabel
            // 
            this.restSumCashierLabel.BackColor = System.Drawing.Color.Transparent;
            this.restSumCashierLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.restSumCashierLabel, "restSumCashierLabel");
            this.restSumCashierLabel.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("restSumCashierLabel.MaxMoneyValue")));
            this.restSumCashierLabel.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("restSumCashierLabel.MoneyValue")));
            this.restSumCashierLabel.Name = "restSumCashierLabel";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // closeButton
            // 
            this.closeButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.Name = "closeButton";
            this.closeButton.TabStop = false;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabStop = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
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
            // messagePanel
            // 
            resources.ApplyResources(this.messagePanel, "messagePanel");
            this.messagePanel.Controls.Add(this.messageLabel);
            this.messagePanel.Controls.Add(this.panel4);
            this.messagePanel.Name = "messagePanel";
            // 
            // messageLabel
            // 
            this.messageLabel.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.messageLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.messageLabel, "messageLabel");
            this.messageLabel.ForeColor = System.Drawing.Color.DarkBlue;
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.ReadOnly = true;
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // restBonusSumCaptionLabel
            // 
            resources.ApplyResources(this.restBonusSumCaptionLabel, "restBonusSumCaptionLabel");
            this.restBonusSumCaptionLabel.Name = "restBonusSumCaptionLabel";
            // 
            // btnPrintReceipt
            // 
            this.btnPrintReceipt.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnPrintReceipt, "btnPrintReceipt");
            this.btnPrintReceipt.Name = "btnPrintReceipt";
            this.btnPrintReceipt.TabStop = false;
            this.btnPrintReceipt.Click += new System.EventHandler(this.btnPrintReceipt_Click);
            // 
            // btnShowClientAccountsInfo
            // 
            resources.ApplyResources(this.btnShowClientAccountsInfo, "btnShowClientAccountsInfo");
            this.btnShowClientAccountsInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnShowClientAccountsInfo.Name = "btnShowClientAccountsInfo";
            this.btnShowClientAccountsInfo.TabStop = false;
            this.btnShowClientAccountsInfo.UseVisualStyleBackColor = true;
            this.btnShowClientAccountsInfo.Click += new System.EventHandler(this.btnShowClientAccountsInfo_Click);
            // 
            // pnlFiscalNoFiscalSum
            // 
            resources.ApplyResources(this.pnlFiscalNoFiscalSum, "pnlFiscalNoFiscalSum");
            this.pnlFiscalNoFiscalSum.Controls.Add(this.lblFiscalSum);
            this.pnlFiscalNoFiscalSum.Controls.Add(this.label9);
            this.pnlFiscalNoFiscalSum.Controls.Add(this.lblNoFiscalSum);
            this.pnlFiscalNoFiscalSum.Controls.Add(this.label7);
            this.pnlFiscalNoFiscalSum.Name = "pnlFiscalNoFiscalSum";
            // 
            // lblFiscalSum
            // 
            this.lblFiscalSum.BackColor = System.Drawing.Color.Transparent;
            this.lblFiscalSum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblFiscalSum, "lblFiscalSum");
            this.lblFiscalSum.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("lblFiscalSum.MaxMoneyValue")));
            this.lblFiscalSum.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("lblFiscalSum.MoneyValue")));
            this.lblFiscalSum.Name = "lblFiscalSum";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // lblNoFiscalSum
            // 
            this.lblNoFiscalSum.BackColor = System.Drawing.Color.Transparent;
            this.lblNoFiscalSum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblNoFiscalSum, "lblNoFiscalSum");
            this.lblNoFiscalSum.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("lblNoFiscalSum.MaxMoneyValue")));
            this.lblNoFiscalSum.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("lblNoFiscalSum.MoneyValue")));
            this.lblNoFiscalSum.Name = "lblNoFiscalSum";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Controls.Add(this.restBonusSumCaptionLabel);
            this.panel5.Controls.Add(this.restBonusSumLabel);
            this.panel5.Name = "panel5";
            // 
            // restBonusSumLabel
            // 
            resources.ApplyResources(this.restBonusSumLabel, "restBonusSumLabel");
            this.restBonusSumLabel.Name = "restBonusSumLabel";
            // 
            // btnPrintWarranty
            // 
            this.btnPrintWarranty.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnPrintWarranty, "btnPrintWarranty");
            this.btnPrintWarranty.Name = "btnPrintWarranty";
            this.btnPrintWarranty.TabStop = false;
            this.btnPrintWarranty.Click += new System.EventHandler(this.btnPrintWarranty_Click);
            // 
            // PaymentForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlFiscalNoFiscalSum);
            this.Controls.Add(this.btnShowClientAccountsInfo);
            this.Controls.Add(this.messagePanel);
            this.Controls.Add(this.virtualKeyboard);
            this.Controls.Add(this.restPanel);
            this.Controls.Add(this.restSumLabel);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.paymentedLabel);
            this.Controls.Add(this.totalSumLabel);
            this.Controls.Add(this.receiptDiscountLabel);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.receiptSumLabel);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "PaymentForm";
            this.ChildShowed += new ChildBaseForm.ChildShowedEventHandler(this.PaymentForm_ChildShowed);
            this.FastKeyPressed += new CashDeskBaseForm.FastKeyPressedEventHandler(this.PaymentForm_FastKeyPressed);
            this.FormActivated += new CashDeskBaseForm.FormActivatedEventHandler(this.PaymentForm_FormActivated);
            this.FormDeactivated += new CashDeskBaseForm.FormDeactivatedEventHandler(this.PaymentForm_FormDeactivated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PaymentForm_FormClosed);
            this.Controls.SetChildIndex(this.captionPanel, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.Controls.SetChildIndex(this.receiptSumLabel, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.label4, 0);
            this.Controls.SetChildIndex(this.label5, 0);
            this.Controls.SetChildIndex(this.label6, 0);
            this.Controls.SetChildIndex(this.receiptDiscountLabel, 0);
            this.Controls.SetChildIndex(this.totalSumLabel, 0);
            this.Controls.SetChildIndex(this.paymentedLabel, 0);
            this.Controls.SetChildIndex(this.panel5, 0);
            this.Controls.SetChildIndex(this.restSumLabel, 0);
            this.Controls.SetChildIndex(this.restPanel, 0);
            this.Controls.SetChildIndex(this.virtualKeyboard, 0);
            this.Controls.SetChildIndex(this.messagePanel, 0);
            this.Controls.SetChildIndex(this.btnShowClientAccountsInfo, 0);
            this.Controls.SetChildIndex(this.pnlFiscalNoFiscalSum, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.topButtonPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.paymentTypePanel.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.restPanel.ResumeLayout(false);
            this.messagePanel.ResumeLayout(false);
            this.pnlFiscalNoFiscalSum.ResumeLayout(false);
            this.pnlFiscalNoFiscalSum.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
