/*
 * Dialog for entering a money amount, typed on a device keyboard, read from a scanner or set
 * through MoneyValue, with OK and cancel actions. When shown, Init binds the fast keys and clears
 * the result flag. On activation the form subscribes to the device manager's keyboard or article
 * events, as the constructor flags allow, and unsubscribes on deactivation. Device events may
 * arrive off the UI thread and are marshalled before they touch the money label. Confirming checks
 * the minimum amount, ends any manual price mode on the current receipt with true and sets IsOk;
 * cancelling ends it with false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuaneRen.Devices;
using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Exceptions;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    public class EnterMoneyForm : DialogBoxBaseForm
    {
        QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel moneyLabel;
        private System.Windows.Forms.Panel panel9;
        private FlatButton virtualKeyboard;
        private FlatButton okButton;
        private FlatButton cancelButton;
        protected System.Windows.Forms.Label labelMoney;

        /// <summary>
        /// Set once in the constructor; together they decide which device events the form listens
        /// to and whether the virtual keyboard button is enabled.
        /// </summary>
        private readonly bool _isScanerPriceEnter;
        private readonly bool _isKeyBoardPriceEnter;

        private bool isFirstEnter = true;

        /// <summary>
        /// Result the caller reads through IsOk after the form hides; Init resets it to false on
        /// every show and only a FormOk that passes the minimum check sets it true.
        /// </summary>
        private bool isOk;

        /// <summary>
        /// Lower bound for the entered amount; zero, the default, turns the check in FormOk off.
        /// </summary>
        private Money _minMoney = new Money(0);

        # region Инициализация

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EnterMoneyForm));
            this.moneyLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.virtualKeyboard = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.cancelButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.labelMoney = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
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
            // moneyLabel
            // 
            resources.ApplyResources(this.moneyLabel, "moneyLabel");
            this.moneyLabel.BackColor = System.Drawing.Color.White;
            this.moneyLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.moneyLabel.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("moneyLabel.MaxMoneyValue")));
            this.moneyLabel.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("moneyLabel.MoneyValue")));
            this.moneyLabel.Name = "moneyLabel";
            // 
            // panel9
            // 
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.Name = "panel9";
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
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.okButton.Name = "okButton";
            this.okButton.TabStop = false;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabStop = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // labelMoney
            // 
            resources.ApplyResources(this.labelMoney, "labelMoney");
            this.labelMoney.Name = "labelMoney";
            // 
            // EnterMoneyForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelMoney);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.virtualKeyboard);
            this.Controls.Add(this.moneyLabel);
            this.Name = "EnterMoneyForm";
            this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.QuantityKeyboardForm_FormDeactivated);
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.QuantityKeyboardForm_FastKeyPressed);
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.QuantityKeyboardForm_ChildShowed);
            this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.QuantityKeyboardForm_FormActivated);
            this.Controls.SetChildIndex(this.moneyLabel, 0);
            this.Controls.SetChildIndex(this.virtualKeyboard, 0);
            this.Controls.SetChildIndex(this.okButton, 0);
            this.Controls.SetChildIndex(this.bottomBoxPanel, 0);
            this.Controls.SetChildIndex(this.captionPanel, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            this.Controls.SetChildIndex(this.labelMoney, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The flags are stored before InitializeComponent; the show and activation handlers read
        /// them later.
        /// </summary>
        public EnterMoneyForm(bool isScanerPriceEnter, bool isKeyBoardPriceEnter)
        {
            _isScanerPriceEnter = isScanerPriceEnter;
            _isKeyBoardPriceEnter = isKeyBoardPriceEnter;
            InitializeComponent();
        }

        private void Init()
        {
            // Инициализация кнопок
            InitFastButton(okButton, FastKeys.DialogBoxOk, false, false, true, true);
            InitFastButton(cancelButton, FastKeys.DialogBoxExit, false, false, true, true);

            virtualKeyboard.Enabled = _isKeyBoardPriceEnter;

            RegisterFastKeys();

            isOk = false;
        }

        public Money MoneyValue
        {
            get
            {
                return moneyLabel.MoneyValue;
            }
            set
            {
                moneyLabel.MoneyValue = value;
            }
        }

        public Money MinMoney
        {
            get
            {
                return _minMoney;
            }
            set
            {
                _minMoney = value;
            }
        }

        public string LabelName
        {
            get
            {
                return labelMoney.Text;
            }
            set
            {
                labelMoney.Text = value;
            }
        }

        public bool IsOk
        {
            get
            {
                return isOk;
            }
        }

        public string FormCaption
        {
            get
            {
                return captionLabel.Text;
            }
            set
            {
                // The caption is cut to its first 30 characters, so a 35-character title keeps 30
                // and a shorter one stays whole.
                captionLabel.Text = value.Length > 30 ? value.Substring(0, 30) : value;
            }
        }
        #endregion

        #region Действия
        // Подтвердить
        private void FormOk()
        {
            // Rejects only when a positive minimum is set and the amount is below it. With a
            // minimum of 10 and an entry of 5, a message is shown and the form stays open; with a
            // minimum of 0, any amount passes.
            if (_minMoney > new Money(0) && _minMoney > this.MoneyValue)
            {
                domainService.ShowDomainMessage(MessageType.Information, string.Format(CashDeskSysStrings.GetString(1213), _minMoney));
            }
            else
            {
                // Manual price mode is ended with true here and with false in FormCancel, marking
                // whether the entered price was accepted.
                if (domainService.Slots.CurrentReceipt.IsReceiptItemMaualPriceMode)
                {
                    domainService.Slots.CurrentReceipt.EndReceiptItemManualPriceMode(true);
                }
                isOk = true;
                ChildHide();
            }
        }

        // Отменить действия в форме
        private void FormCancel()
        {
            if (domainService.Slots.CurrentReceipt.IsReceiptItemMaualPriceMode)
            {
                domainService.Slots.CurrentReceipt.EndReceiptItemManualPriceMode(false);
            }
            isOk = false;
            ChildHide();
        }
        #endregion

        #region События

        private void QuantityKeyboardForm_ChildShowed(object sender, EventArgs e)
        {
            // Инициализация формы ..
            Init();
        }

        private void QuantityKeyboardForm_FormActivated(object sender, EventArgs e)
        {
            if (_isKeyBoardPriceEnter)
            {
                // Device input reaches the form only while it is active. Removal with a new
                // delegate works because delegates compare equal by target and method.
                deviceManager.KeyBoardMessage += new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
            }

            if (_isScanerPriceEnter)
            {
                deviceManager.ArticleMessage += new DeviceManager.ArticleMessageEventHandler(deviceManager_ArticleMessage);
            }
        }

        private void QuantityKeyboardForm_FormDeactivated(object sender, EventArgs e)
        {
            if (_isKeyBoardPriceEnter)
            {
                deviceManager.KeyBoardMessage -= new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
            }

            if (_isScanerPriceEnter)
            {
                deviceManager.ArticleMessage -= new DeviceManager.ArticleMessageEventHandler(deviceManager_ArticleMessage);
            }
        }

        private void QuantityKeyboardForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
        {
            CashProfile cP = CashProfile.GetUniqueInstance();
            if (e.Key == cP.CashFastKeys[FastKeys.DialogBoxOk].Key)
            {
                // Кнопка подтвердить
                FormOk();
                e.IsCommit = true;
            }
            else if (e.Key == cP.CashFastKeys[FastKeys.DialogBoxExit].Key)
            {
                // Кнопка отмена
                FormCancel();
                e.IsCommit = true;
            }
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            FormOk();
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            FormCancel();
        }


        private void KeyBoardMessage(StringMessageEventArgs e)
        {
            // A complete message replaces the amount by resetting it to zero first; a piece of a
            // message is appended to what is already shown.
            if (!e.PieceOfMessage)
            {
                this.moneyLabel.MoneyValue = new Money(0);
            }
            this.moneyLabel.AddString(e.Message);
        }

        private delegate void KeyBoardMessageDelegate(StringMessageEventArgs e);

        // получено клиентское ввод с клавиатуры
        private void deviceManager_KeyBoardMessage(object sender, StringMessageEventArgs e)
        {
            // Device events can arrive on another thread; Invoke runs the update on the form's UI
            // thread and waits for it.
            if (InvokeRequired)
            {
                KeyBoardMessageDelegate d = new KeyBoardMessageDelegate(KeyBoardMessage);
                Invoke(d, new object[] { e });
                return;
            }
            KeyBoardMessage(e);
        }

        public void ArticleMessage(StringMessageEventArgs e)
        {
            if (!e.PieceOfMessage)
            {
                // Only complete messages from a scanner set the price; pieces and other device
                // types are ignored.
                if (e.Device.DeviceType == DeviceType.Scanner)
                {
                    this.moneyLabel.MoneyValue = new Money(0);

                    string message = e.Message;
                    bool terminate = false;
                    if (message[message.Length - 1] == '\u0003')
                    {
                        terminate = true;
                        message = message.Substring(0, message.Length - 1);
                    }

                    // The scanned digits carry two implied decimal places, so "12345" becomes
                    // "123,45" before it is added to the label.
                    message = message.Insert(message.Length - 2, ",");

                    this.moneyLabel.AddString(message);

                    if (terminate)
                    {
                        this.FormOk();
                    }
                }
            }
        }

        private delegate void ArticleMessageDelegate(StringMessageEventArgs e);


        // получено клиентское ввод с сканера
        private void deviceManager_ArticleMessage(object sender, StringMessageEventArgs e)
        {
            if (InvokeRequired)
            {
                ArticleMessageDelegate d = new ArticleMessageDelegate(ArticleMessage);
                Invoke(d, new object[] { e });
                return;
            }
            ArticleMessage(e);
        }

        private void virtualKeyboard_Click(object sender, System.EventArgs e)
        {
            if (_isKeyBoardPriceEnter)
            {
                // Opens the domain service's on-screen money keyboard, passing a zero amount.
                domainService.VirtualMoneyKeyboard(new Money(0));
            }
        }

        #endregion

    }
}
