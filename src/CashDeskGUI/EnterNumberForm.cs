/*
 * A dialog that collects a whole number from the cashier. Digits reach the numeric label from
 * keyboard device messages, and the virtual keyboard button passes the current number to the
 * domain service. Each showing runs Init, which binds Enter and Esc to Ok and Cancel and clears
 * the result flag. Keyboard messages are subscribed on activation and unsubscribed on
 * deactivation, so input reaches this form only while it is active. Ok or Cancel, from a button or
 * a fast key, sets IsOk and hides the form, after which the caller reads IsOk and Number.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.CashDeskSys;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    /// <summary>
    /// Форма ввода числа
    /// </summary>
	public class EnterNumberForm : DialogBoxBaseForm
	{
		#region Controls
		private StringLabel numberLabel;
		private Panel panel9;
		private FlatButton virtualKeyboard;
		private FlatButton okButton;
		private bool isFirstEnter = true;
        private FlatButton cancelButton;
		#endregion
		
		#region Constructors

        /// <summary>
        /// Конструктор
        /// </summary>
		public EnterNumberForm()
		{
			InitializeComponent();
		}
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnterNumberForm));
            this.numberLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.virtualKeyboard = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.cancelButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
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
            // numberLabel
            // 
            resources.ApplyResources(this.numberLabel, "numberLabel");
            this.numberLabel.BackColor = System.Drawing.Color.White;
            this.numberLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numberLabel.IsNumeric = true;
            this.numberLabel.Name = "numberLabel";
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
            // EnterNumberForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.virtualKeyboard);
            this.Controls.Add(this.numberLabel);
            this.Name = "EnterNumberForm";
            this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.QuantityKeyboardForm_FormDeactivated);
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.QuantityKeyboardForm_FastKeyPressed);
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.QuantityKeyboardForm_ChildShowed);
            this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.QuantityKeyboardForm_FormActivated);
            this.Controls.SetChildIndex(this.numberLabel, 0);
            this.Controls.SetChildIndex(this.virtualKeyboard, 0);
            this.Controls.SetChildIndex(this.okButton, 0);
            this.Controls.SetChildIndex(this.bottomBoxPanel, 0);
            this.Controls.SetChildIndex(this.captionPanel, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Максимально количество вводимых цифр
        /// </summary>
	    public int MaxLenght
		{
			// The limit is stored only on the label, so reading and writing this property goes
			// straight through to it.
			get { return numberLabel.MaxLenght; }
			set { numberLabel.MaxLenght = value; }
		}
		#region Methods

        /// <summary>
        /// Инициализация формы
        /// </summary>
        private void Init()
        {
            // инициализирую клавиши быстрого доступа
            InitFastButton(okButton, FastKeys.Enter, false, false, true, true);
			InitFastButton(cancelButton, FastKeys.Esc, false, false, true, true);
			
            // регистрирую
            RegisterFastKeys();

            // инициализируем входные параметры
			isOk = false;
        }

        /// <summary>
        /// Число, которое ввели в форму
        /// </summary>
		public int Number
		{
			get
			{
				// TryParse leaves result at 0 when it fails, so an empty label, non-digit text or
				// a value beyond int range all read as 0.
				int result = 0;
				int.TryParse(numberLabel.Text, out result);
				return result;
			}
			set
			{
				// Zero is shown as an empty label rather than "0"; since the getter turns empty
				// text back into 0, the value still round-trips.
				if (value == 0)
				{
					numberLabel.Text = "";
					return;
				}
				numberLabel.Text = value.ToString();
			}
		}

        /// <summary>
        /// Only FormOk sets this to true; FormCancel and Init set it back to false.
        /// </summary>
        private bool isOk;
        /// <summary>
        /// Пользователь выполнил действие "Ok" в форме.
        /// </summary>
		public bool IsOk
		{
			get { return isOk; }
		}

        /// <summary>
        /// Заголовок формы
        /// </summary>
		public string FormCaption
		{
			get { return captionLabel.Text; }
			set { captionLabel.Text = value; }
		}
        /// <summary>
        /// Подтверждение действие "Ok"
        /// </summary>
		private void FormOk()
		{
			// The flag is set before the form is hidden, so it already holds the result when the
			// form disappears.
			isOk = true;
			ChildHide();
		}

        /// <summary>
        /// Отменить действие "Ok"
        /// </summary>
		private void FormCancel()
		{
            isOk = false;
			ChildHide();
		}
		#endregion

		#region Events

        /// <summary>
        /// Событие при показе формы
        /// </summary>
        private void QuantityKeyboardForm_ChildShowed(object sender, EventArgs e)
        {
            // Init runs on every showing, so a reused form starts with isOk false and cannot
            // report an Ok from an earlier use.
            Init();
        }

        /// <summary>
        /// Событие при активации формы
        /// </summary>
        private void QuantityKeyboardForm_FormActivated(object sender, EventArgs e)
        {
            // регистрирую обработчик события при вводе информации с клавиатуры
            deviceManager.KeyBoardMessage += new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
        }

        /// <summary>
        /// Событие при деактивации формы
        /// </summary>
        private void QuantityKeyboardForm_FormDeactivated(object sender, EventArgs e)
        {
            // снимаю регистрацию обработчика события при вводе информации с клавиатуры
            deviceManager.KeyBoardMessage -= new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
        }

        /// <summary>
        /// Событие при нажатии быстрой клавиши
        /// </summary>
        private void QuantityKeyboardForm_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e)
        {
            CashProfile cashProf = CashProfile.GetUniqueInstance();
			// The keys are looked up in the cash profile rather than fixed, so Enter and Esc here
			// mean whatever keys that profile assigns to them.
			if (e.Key == cashProf.CashFastKeys[FastKeys.Enter].Key)
			{
				//Если нажали Enter
                FormOk();
				// IsCommit is set only for the two keys handled here; any other fast key is left
				// uncommitted.
				e.IsCommit = true;
			}
			else if (e.Key == cashProf.CashFastKeys[FastKeys.Esc].Key)
			{
                //Если нажали Esc
                FormCancel();
				e.IsCommit = true;
			}
        }

        #endregion
        #region Handlers events

        /// <summary>
        /// Событие при нажатии кнопки "Ok"
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            FormOk();
        }

        /// <summary>
        /// Событие при нажатии кнопки "Сancel"
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            FormCancel();
        }

        /// <summary>
        /// Событие при получении информации от клавиатуры
        /// </summary>
        private void KeyBoardMessage(StringMessageEventArgs e)
        {
            // A partial message, such as a single keystroke, is appended to the label; a complete
            // message replaces the whole text.
            if (e.PieceOfMessage)
            {
                numberLabel.AddString(e.Message);
            }
            else
            {
                numberLabel.Text = e.Message;
            }
        }


        /// <summary>
        /// The device manager may raise this event off the UI thread, so the label update is
        /// marshalled through Invoke and runs on the form's thread before the handler returns.
        /// </summary>
        private void deviceManager_KeyBoardMessage(object sender, StringMessageEventArgs e)
        {
            if (InvokeRequired)
            {
                var d = new KeyBoardMessageDelegate(KeyBoardMessage);
                Invoke(d, new object[] { e });
            }
            else
            {
                KeyBoardMessage(e);
            }
        }

        /// <summary>
        /// Событие при нажатии кнопки виртуальной клавиатуры
        /// </summary>
        private void virtualKeyboard_Click(object sender, EventArgs e)
        {
            // The current Number is passed on, so an empty label sends 0.
            domainService.VirtualNumberKeyboard(Number);
        }
        #endregion
		#region Delegate

        /// <summary>
        /// Делегат для события при получении информации от клавиатуры
        /// </summary>
        private delegate void KeyBoardMessageDelegate(StringMessageEventArgs e);
		
		#endregion

    }
}
