/*
 * Collects a whole number into numberLabel from twelve on-screen keys or from the cash desk
 * keyboard, and exposes it as Number. OK and Cancel, by button or by the DialogOk and DialogCancel
 * fast keys, set IsOk and hide the form. Each showing clears IsOk and binds those keys again. With
 * IsSendMessage on, an accepted number is also replayed through deviceManager as keystrokes
 * followed by Enter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// Экранная цифровая клавиатура: ввод целого числа (номер места, заказа, число гостей)
	/// кнопками на экране или с клавиатуры кассы
	/// </summary>
	public class NumberKeyboardForm : DialogBoxBaseForm
	{
		private StringLabel numberLabel;
		private Panel keysPanel;
		private FlatButton okButton;
		private FlatButton cancelButton;
		private bool isOk;

		public NumberKeyboardForm()
		{
			InitializeComponent();
			// The keys are laid out in rows of three in this order: 7 8 9, 4 5 6, 1 2 3, then C 0
			// backspace.
			string[] keys = { "7", "8", "9", "4", "5", "6", "1", "2", "3", "C", "0", "←" };
			for (int i = 0; i < keys.Length; i++)
			{
				FlatButton button = new FlatButton();
				button.Text = keys[i];
				button.Font = new Font("Arial", 18f, FontStyle.Bold);
				button.Size = new Size(80, 56);
				// The column is i % 3 and the row is i / 3, on a grid of 86 by 62 pixels that
				// leaves 6-pixel gaps between the 80 by 56 buttons. For example, "5" at i = 4
				// lands at (86, 62), and "C" at i = 9 lands at (0, 186).
				button.Location = new Point(i % 3 * 86, i / 3 * 62);
				button.TabStop = false;
				button.Click += new EventHandler(keyButton_Click);
				keysPanel.Controls.Add(button);
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NumberKeyboardForm));
			this.numberLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel();
			this.keysPanel = new System.Windows.Forms.Panel();
			this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.cancelButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.infoPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// captionLabel
			// 
			resources.ApplyResources(this.captionLabel, "captionLabel");
			// 
			// infoPanel
			// 
			this.infoPanel.Controls.Add(this.cancelButton);
			this.infoPanel.Controls.Add(this.okButton);
			// 
			// numberLabel
			// 
			resources.ApplyResources(this.numberLabel, "numberLabel");
			this.numberLabel.BackColor = System.Drawing.Color.White;
			this.numberLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numberLabel.IsNumeric = true;
			this.numberLabel.Name = "numberLabel";
			// 
			// keysPanel
			// 
			resources.ApplyResources(this.keysPanel, "keysPanel");
			this.keysPanel.Name = "keysPanel";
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
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabStop = false;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// NumberKeyboardForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.keysPanel);
			this.Controls.Add(this.numberLabel);
			this.Name = "NumberKeyboardForm";
			this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.NumberKeyboardForm_FormDeactivated);
			this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.NumberKeyboardForm_FastKeyPressed);
			this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.NumberKeyboardForm_ChildShowed);
			this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.NumberKeyboardForm_FormActivated);
			this.Controls.SetChildIndex(this.numberLabel, 0);
			this.Controls.SetChildIndex(this.keysPanel, 0);
			this.infoPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Набранное число (0 - ничего не набрано)
		/// </summary>
		public int Number
		{
			get
			{
				int result;
				// TryParse leaves 0 when the text is empty, is not a number, or is too large for
				// int, so each of these reads as 0.
				int.TryParse(numberLabel.Text, out result);
				return result;
			}
			// Zero is shown as an empty field, which matches how the getter reads an empty field
			// as 0.
			set { numberLabel.Text = value == 0 ? "" : value.ToString(); }
		}

		/// <summary>
		/// Наибольшее число цифр
		/// </summary>
		public int MaxLenght
		{
			get { return numberLabel.MaxLenght; }
			set { numberLabel.MaxLenght = value; }
		}

		/// <summary>
		/// Число набрано и принято (Enter)
		/// </summary>
		public bool IsOk
		{
			get { return isOk; }
		}

		public string FormCaption
		{
			get { return captionLabel.Text; }
			set { captionLabel.Text = value; }
		}

		/// <summary>
		/// Принятое число передаётся дальше как набранное на клавиатуре кассы
		/// </summary>
		public bool IsSendMessage { get; set; }

		private void FormOk()
		{
			isOk = true;
			ChildHide();
			// The replay runs after ChildHide, and FastKeyCommited is cleared first. The number
			// goes out digit by digit, followed by a carriage return: 42 sends '4', '2', '\r', and
			// an empty field sends '0', '\r'.
			if (IsSendMessage)
			{
				deviceManager.FastKeyCommited = false;
				foreach (char c in Number + "\r")
					deviceManager.OnKeyPress(c);
			}
		}

		private void FormCancel()
		{
			isOk = false;
			ChildHide();
		}

		private void keyButton_Click(object sender, EventArgs e)
		{
			string key = ((FlatButton)sender).Text;
			// C empties the field. The arrow key is passed to the label as a backspace character.
			if (key == "C")
				numberLabel.Text = "";
			else
				numberLabel.AddString(key == "←" ? "\b" : key);
		}

		private void NumberKeyboardForm_ChildShowed(object sender, EventArgs e)
		{
			InitFastButton(okButton, FastKeys.DialogOk, false, false, true, true);
			InitFastButton(cancelButton, FastKeys.DialogCancel, false, false, true, true);
			RegisterFastKeys();
			isOk = false;
		}

		private void NumberKeyboardForm_FormActivated(object sender, EventArgs e)
		{
			deviceManager.KeyBoardMessage += new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
		}

		private void NumberKeyboardForm_FormDeactivated(object sender, EventArgs e)
		{
			deviceManager.KeyBoardMessage -= new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
		}

		private void NumberKeyboardForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
			CashProfile profile = CashProfile.GetUniqueInstance();
			if (e.Key == profile.CashFastKeys[FastKeys.DialogOk].Key)
			{
				FormOk();
				e.IsCommit = true;
			}
			else if (e.Key == profile.CashFastKeys[FastKeys.DialogCancel].Key)
			{
				FormCancel();
				e.IsCommit = true;
			}
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			FormOk();
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			FormCancel();
		}

		private void deviceManager_KeyBoardMessage(object sender, DeviceManager.StringMessageEventArgs e)
		{
			// Pieces of a message are appended to the text, while a complete message replaces the
			// whole text.
			if (e.PieceOfMessage)
				numberLabel.AddString(e.Message);
			else
				numberLabel.Text = e.Message;
		}
	}
}
