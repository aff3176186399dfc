/*
 * Dialog for entering a quantity. While the form is active, typed characters and scale strings
 * from the device manager feed countLabel, which also holds the maximum; scale strings are fed
 * only when IsDeactivatedScale is false. Handlers are attached on FormActivated and removed on
 * FormDeactivated. Each ChildShowed resets isOk and registers the Ok and Exit fast keys. Ok closes
 * the dialog only when countLabel reports IsCommitQuantity, so after it hides the caller reads
 * IsOk and Count.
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
	/// Ввод количества: с клавиатуры или с весов, не больше наибольшего
	/// </summary>
	public class QuantityKeyboardForm : DialogBoxBaseForm
	{
		private QuantityLabel countLabel;
		private Label maxCountLabel;
		private FlatButton virtualKeyboard;
		private FlatButton okButton;
		private FlatButton cancelButton;

		private bool isOk;

		public QuantityKeyboardForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(QuantityKeyboardForm));
			countLabel = new QuantityLabel();
			maxCountLabel = new Label();
			virtualKeyboard = new FlatButton();
			okButton = new FlatButton();
			cancelButton = new FlatButton();
			SuspendLayout();
			resources.ApplyResources(captionLabel, "captionLabel");
			resources.ApplyResources(countLabel, "countLabel");
			countLabel.BackColor = System.Drawing.Color.White;
			countLabel.BorderStyle = BorderStyle.FixedSingle;
			countLabel.Name = "countLabel";
			resources.ApplyResources(maxCountLabel, "maxCountLabel");
			maxCountLabel.Name = "maxCountLabel";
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
			Controls.Add(countLabel);
			Controls.Add(maxCountLabel);
			Controls.Add(virtualKeyboard);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			Name = "QuantityKeyboardForm";
			ChildShowed += new ChildShowedEventHandler(QuantityKeyboardForm_ChildShowed);
			FormActivated += new FormActivatedEventHandler(QuantityKeyboardForm_FormActivated);
			FormDeactivated += new FormDeactivatedEventHandler(QuantityKeyboardForm_FormDeactivated);
			FastKeyPressed += new FastKeyPressedEventHandler(QuantityKeyboardForm_FastKeyPressed);
			ResumeLayout(false);
		}

		/// <summary>
		/// Количество: начальное и введённое
		/// </summary>
		public Quantity Count
		{
			get { return countLabel.QuantityValue; }
			set { countLabel.QuantityValue = value; }
		}

		/// <summary>
		/// Наибольшее количество (null - без ограничения)
		/// </summary>
		public Quantity MaxCount
		{
			get { return countLabel.MaxQuantity; }
			set
			{
				countLabel.MaxQuantity = value;
				// An empty text means no limit. Otherwise the text uses the Quantity's ToString; a
				// maximum of 5 shows "Не больше 5".
				maxCountLabel.Text = value == null ? "" : "Не больше " + value;
			}
		}

		/// <summary>
		/// Не принимать количество с весов
		/// </summary>
		public bool IsDeactivatedScale { get; set; }

		/// <summary>
		/// Кассир подтвердил количество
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
			// Reset on every showing, so IsOk reflects only the latest one.
			isOk = false;
		}

		private void FormOk()
		{
			// Leaves the dialog open while the label does not accept its quantity as final.
			if (!countLabel.IsCommitQuantity)
				return;
			isOk = true;
			ChildHide();
		}

		private void FormCancel()
		{
			isOk = false;
			ChildHide();
		}

		private void QuantityKeyboardForm_ChildShowed(object sender, EventArgs e)
		{
			Init();
		}

		private void QuantityKeyboardForm_FormActivated(object sender, EventArgs e)
		{
			deviceManager.KeyBoardMessage += new KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
			// One handler serves both events, so scale strings take the same AddString path as
			// keyboard input. The flag is read at activation, so changing it takes effect on the
			// next activation.
			if (!IsDeactivatedScale)
				deviceManager.ScaleMessage += new ScaleMessageEventHandler(deviceManager_KeyBoardMessage);
		}

		private void QuantityKeyboardForm_FormDeactivated(object sender, EventArgs e)
		{
			deviceManager.KeyBoardMessage -= new KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
			// Removed without checking the flag, because removing a handler that was never added
			// leaves a C# event unchanged.
			deviceManager.ScaleMessage -= new ScaleMessageEventHandler(deviceManager_KeyBoardMessage);
		}

		private void QuantityKeyboardForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
			CashProfile cashProfile = CashProfile.GetUniqueInstance();
			if (e.Key == cashProfile.CashFastKeys[FastKeys.DialogBoxOk].Key)
			{
				FormOk();
				// Set even when FormOk kept the dialog open, so the key counts as handled either
				// way.
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.DialogBoxExit].Key)
			{
				FormCancel();
				e.IsCommit = true;
			}
		}

		/// <summary>
		/// Набранные символы дополняют количество; строка целиком (весы, сканер) заменяет его
		/// </summary>
		private void KeyBoardMessage(StringMessageEventArgs e)
		{
			countLabel.AddString(e.Message, !e.PieceOfMessage);
		}

		private delegate void KeyBoardMessageDelegate(StringMessageEventArgs e);

		private void deviceManager_KeyBoardMessage(object sender, StringMessageEventArgs e)
		{
			// Device events can arrive off the UI thread. Invoke runs the label update
			// synchronously on the form's thread.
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
			domainService.VirtualQuantityKeyboard(Count);
		}
	}
}
