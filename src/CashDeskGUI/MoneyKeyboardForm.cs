/*
 * Lets the cashier enter an amount. The caller sets Summa, shows the form, and afterwards reads
 * Summa and IsOk. Each showing runs Init, which binds the DialogBoxOk and DialogBoxExit keys and
 * clears isOk. While the form is active, text from the cash desk keyboard is marshalled to the
 * form's thread and typed into the amount. The virtual keyboard button passes the current amount
 * to domainService.VirtualMoneyKeyboard.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// Ввод суммы (цены) с клавиатуры
	/// </summary>
	public class MoneyKeyboardForm : DialogBoxBaseForm
	{
		private MoneyLabel summaLabel;
		private FlatButton virtualKeyboard;
		private FlatButton okButton;
		private FlatButton cancelButton;

		private bool isOk;

		public MoneyKeyboardForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MoneyKeyboardForm));
			summaLabel = new MoneyLabel();
			virtualKeyboard = new FlatButton();
			okButton = new FlatButton();
			cancelButton = new FlatButton();
			SuspendLayout();
			resources.ApplyResources(captionLabel, "captionLabel");
			resources.ApplyResources(summaLabel, "summaLabel");
			summaLabel.BackColor = System.Drawing.Color.White;
			summaLabel.BorderStyle = BorderStyle.FixedSingle;
			summaLabel.Name = "summaLabel";
			resources.ApplyResources(virtualKeyboard, "virtualKeyboard");
			virtualKeyboard.Name = "virtualKeyboard";
			virtualKeyboard.TabStop = false;
			virtualKeyboard.Click += new EventHandler(virtualKeyboard_Click);
			resources.ApplyResources(okButton, "okButton");
			okButton.Name = "okButton";
			okButton.TabStop = false;
			okButton.Click += new EventHandler(okButton_Click);
			resources.ApplyResources(cancelButton, "cancelButton");
			cancelButton.Name = "cancelButton";
			cancelButton.TabStop = false;
			cancelButton.Click += new EventHandler(cancelButton_Click);
			resources.ApplyResources(this, "$this");
			Controls.Add(summaLabel);
			Controls.Add(virtualKeyboard);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			Name = "MoneyKeyboardForm";
			ChildShowed += new ChildShowedEventHandler(MoneyKeyboardForm_ChildShowed);
			FormActivated += new FormActivatedEventHandler(MoneyKeyboardForm_FormActivated);
			FormDeactivated += new FormDeactivatedEventHandler(MoneyKeyboardForm_FormDeactivated);
			FastKeyPressed += new FastKeyPressedEventHandler(MoneyKeyboardForm_FastKeyPressed);
			ResumeLayout(false);
		}

		/// <summary>
		/// Сумма: начальная и введённая
		/// </summary>
		public Money Summa
		{
			get { return summaLabel.MoneyValue; }
			set { summaLabel.MoneyValue = value; }
		}

		/// <summary>
		/// Кассир подтвердил сумму
		/// </summary>
		public bool IsOk
		{
			get { return isOk; }
		}

		private void Init()
		{
			InitFastButton(okButton, FastKeys.DialogBoxOk, false, false, true, true);
			InitFastButton(cancelButton, FastKeys.DialogBoxExit, false, false, true, true);
			RegisterFastKeys();
			// isOk is cleared on every show, so an earlier confirmation never carries over into
			// this one.
			isOk = false;
		}

		private void FormOk()
		{
			isOk = true;
			ChildHide();
		}

		private void FormCancel()
		{
			isOk = false;
			ChildHide();
		}

		private void MoneyKeyboardForm_ChildShowed(object sender, EventArgs e)
		{
			Init();
		}

		private void MoneyKeyboardForm_FormActivated(object sender, EventArgs e)
		{
			deviceManager.KeyBoardMessage += new KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
		}

		private void MoneyKeyboardForm_FormDeactivated(object sender, EventArgs e)
		{
			// Removing the handler on deactivation keeps keyboard text out of this form while it
			// is not active.
			deviceManager.KeyBoardMessage -= new KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
		}

		private void MoneyKeyboardForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
			CashProfile cashProfile = CashProfile.GetUniqueInstance();
			if (e.Key == cashProfile.CashFastKeys[FastKeys.DialogBoxOk].Key)
			{
				FormOk();
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.DialogBoxExit].Key)
			{
				FormCancel();
				e.IsCommit = true;
			}
		}

		/// <summary>
		/// Набранные символы дополняют сумму; строка целиком заменяет её
		/// </summary>
		private void KeyBoardMessage(StringMessageEventArgs e)
		{
			// A complete message first sets the amount to zero, so it replaces the value. A piece
			// is added to the text already there.
			if (!e.PieceOfMessage)
				summaLabel.MoneyValue = new Money(0);
			summaLabel.AddString(e.Message);
		}

		private delegate void KeyBoardMessageDelegate(StringMessageEventArgs e);

		private void deviceManager_KeyBoardMessage(object sender, StringMessageEventArgs e)
		{
			// The keyboard event can arrive on another thread. Invoke runs KeyBoardMessage on the
			// form's thread and waits for it to finish before returning.
			if (InvokeRequired)
			{
				Invoke(new KeyBoardMessageDelegate(KeyBoardMessage), new object[] { e });
				return;
			}
			KeyBoardMessage(e);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			FormOk();
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			FormCancel();
		}

		private void virtualKeyboard_Click(object sender, EventArgs e)
		{
			domainService.VirtualMoneyKeyboard(Summa);
		}
	}
}
