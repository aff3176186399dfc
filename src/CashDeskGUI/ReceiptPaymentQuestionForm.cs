/*
 * Asks the cashier whether a receipt's payment went through and passes the answer back to that
 * receipt. When the base form raises ChildShowed, the dialog takes its header colors from the
 * shared cash profile, fills the label with the receipt's payment question, binds Escape and Enter
 * to the failed and ok buttons, and registers fast keys. Each answer, whether from a button or a
 * fast key, hides the dialog and then calls ResetPaymentQuestion on the same receipt with cancel,
 * ok or repeat.
 */
using System;
using MP2003Globals = QuaneRen.MP2003.Globals;
using Globals = QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    public partial class ReceiptPaymentQuestionForm : DialogBoxBaseForm
    {
        /// <summary>
        /// Чек с непробитым платежом.
        /// </summary>        
        private Receipt _curentReceipt;        

        /// <summary>
        /// The receipt is only stored here. Init and every answer method dereference it later, so
        /// it must not be null.
        /// </summary>
        public ReceiptPaymentQuestionForm(Receipt curentReceipt):base()
        {
            InitializeComponent();

            _curentReceipt = curentReceipt;            
        }

        #region private
        /// <summary>
        /// Инициализация
        /// </summary>
        private void Init()
        {
            Globals.CashProfile _cashProfile = Globals.CashProfile.GetUniqueInstance();

            captionPanel.BackColor = _cashProfile.Colors[MP2003Globals.CashDesk.UserColors.DialogHeadBackColor];
            captionPanel.ForeColor = _cashProfile.Colors[MP2003Globals.CashDesk.UserColors.DialogHeadFontColor];

            // Resource string 19 is used as a format pattern, and the receipt's PaymentQuestion
            // fills its {0} placeholder.
            this.textLabel.Text = String.Format(
                                                this.GetString(19),
                                                _curentReceipt.PaymentQuestion
                                                );
            
        }
        #endregion

        #region EventHandlers

        /// <summary>
        /// Событие, которое пораждается после выполнения метода Show() у данно формы
        /// </summary>
        private void ReceiptPaymentQuestionForm_ChildShowed(object sender, EventArgs e)
        {
            Init();

            // Both buttons are bound to their keys before RegisterFastKeys runs.
            InitFastButton(this.printFailedButton, MP2003Globals.CashDesk.FastKeys.Escape, false, false, true, true);
            InitFastButton(this.printOkButton, MP2003Globals.CashDesk.FastKeys.Enter, false, false, true, true);
            RegisterFastKeys();
        }

        /// <summary>
        /// Отмена печати чека
        /// </summary>
        private void CancelPayment()
        {
            // The dialog is hidden first, so whatever ResetPaymentQuestion triggers runs after
            // this form is gone.
            ChildHide();
            _curentReceipt.ResetPaymentQuestion(PaymentQuestionAction.CancelPayment);
        }

        /// <summary>
        /// Печать чека прошла корректно
        /// </summary>
        private void OkPayment()
        {
            ChildHide();
            _curentReceipt.ResetPaymentQuestion(PaymentQuestionAction.OkPayment);
        }

        /// <summary>
        /// Повторить печать чека
        /// </summary>
        private void RepeatPayment()
        {
            ChildHide();
            _curentReceipt.ResetPaymentQuestion(PaymentQuestionAction.RepeatPayment);
        }

        #endregion

        private void printOkButton_Click(object sender, EventArgs e)
        {
            OkPayment();
        }

        private void repeatPrintButton_Click(object sender, EventArgs e)
        {
            RepeatPayment();
        }

        private void printFailedButton_Click(object sender, EventArgs e)
        {
            CancelPayment();
        }

        private void ReceiptPaymentQuestionForm_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e)
        {
            Globals.CashProfile _cashProfile = Globals.CashProfile.GetUniqueInstance();

            // Each press is compared with the key currently bound in the profile, not with a fixed
            // key. IsCommit is set only when one of the three keys matches; any other key leaves
            // it unchanged.
            if (e.Key == _cashProfile.CashFastKeys[MP2003Globals.CashDesk.FastKeys.Escape].Key)
            {
                CancelPayment();
                e.IsCommit = true;
            }
            else if (e.Key == _cashProfile.CashFastKeys[MP2003Globals.CashDesk.FastKeys.Enter].Key)
            {
                OkPayment();
                e.IsCommit = true;
            }
            else if (e.Key == _cashProfile.CashFastKeys[MP2003Globals.CashDesk.FastKeys.PayMethod1].Key)
            {
                RepeatPayment();
                e.IsCommit = true;
            }
        }
    }
}
