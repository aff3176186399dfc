/*
 * A login dialog that authorizes a cashier from a password typed on screen or sent by a keyboard
 * or scanner device. While the form is shown it subscribes to the device manager's authorization
 * messages and unsubscribes when hidden. Partial messages are appended to the password label,
 * while a complete message replaces the label text and triggers a login attempt through
 * domainService. A language button cycles the system input language and shows its two-letter code.
 */
using System;
using System.Windows.Forms;
using QuaneRen.MP2003.CashDesk.Globals;
using static QuaneRen.MP2003.CashDesk.Globals.CashProfile;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager;
using FrontConsole.DeviceControl;
using QuaneRen.Devices;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public class CashierLoginForm : QuaneRen.MP2003.CashDesk.CashDeskGUI.DialogBoxBaseForm
	{		
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;

		#region AuthorizationHandling

		#region Delegates
		delegate void AutorizationMessageDelegate(StringMessageEventArgs e);
		#endregion Delegates
		#endregion AuthorizationHandling
		private QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel passwordLabel;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton okButton; 
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton languageButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton virtualKeyboard;
		/// <summary>
		/// The device that sent the last authorization message, passed to Login; it stays null
		/// until a device has sent one.
		/// </summary>
		private Device device;

		public CashierLoginForm()
		{
			InitializeComponent();
			Init();
		}


		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CashierLoginForm));
			this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.passwordLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel();
			this.languageButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.virtualKeyboard = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
			this.captionPanel.SuspendLayout();
			this.infoPanel.SuspendLayout();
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
			this.infoPanel.Controls.Add(this.okButton);
			resources.ApplyResources(this.infoPanel, "infoPanel");
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.okButton.Name = "okButton";
			this.okButton.TabStop = false;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// passwordLabel
			// 
			this.passwordLabel.BackColor = System.Drawing.Color.White;
			this.passwordLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.passwordLabel, "passwordLabel");
			this.passwordLabel.IsPasswordType = true;
			this.passwordLabel.Name = "passwordLabel";
			// 
			// languageButton
			// 
			this.languageButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.languageButton, "languageButton");
			this.languageButton.Name = "languageButton";
			this.languageButton.TabStop = false;
			this.languageButton.Click += new System.EventHandler(this.languageButton_Click);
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
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.virtualKeyboard);
			this.Controls.Add(this.languageButton);
			this.Controls.Add(this.passwordLabel);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Name = "CashierLoginForm";
			this.FastKeyPressed += new CashDeskBaseForm.FastKeyPressedEventHandler(this.CashierLoginForm_FastKeyPressed);
			this.ChildShowed += new ChildBaseForm.ChildShowedEventHandler(this.CashierLoginForm_ChildShowed);
			this.AppInputLanguageChanged += new CashDeskBaseForm.AppInputLanguageChangedEventHandler(this.CashierLoginForm_AppInputLanguageChanged);
			this.ChildHided += new ChildBaseForm.ChildHideEventHandler(this.CashierLoginForm_ChildHided);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.passwordLabel, 0);
			this.Controls.SetChildIndex(this.languageButton, 0);
			this.Controls.SetChildIndex(this.virtualKeyboard, 0);
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
			this.captionPanel.ResumeLayout(false);
			this.infoPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		private void Init()
		{
			passwordLabel.Text="";
			InitFastButton(okButton, FastKeys.Enter, false, false, true, true);
			InitFastButton(languageButton, FastKeys.F3, true, false, false, false);
			RegisterFastKeys();
			// Called directly with null event args so the language button shows the current
			// language as soon as the form is built.
			CashierLoginForm_AppInputLanguageChanged(this, null);
		}
		#region AuthorizationHandling
		private void deviceManager_AutorizationMessage(object sender, QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.StringMessageEventArgs e)
		{
			// Device events can arrive off the UI thread, so they are marshalled with Invoke
			// before touching the label. Messages from device types other than keyboard and
			// scanner are ignored on either path.
			if (this.InvokeRequired)
			{
				AutorizationMessageDelegate autorizationMessage = new AutorizationMessageDelegate(AutorizationMessage);
				if (e.Device.DeviceType == DeviceType.KeyBoard || e.Device.DeviceType == DeviceType.Scaner)
					Invoke(autorizationMessage, new object[] { e });
			}
			else
			{
				if (e.Device.DeviceType == DeviceType.KeyBoard || e.Device.DeviceType == DeviceType.Scaner)
					AutorizationMessage(e);
			}
		}

		private void AutorizationMessage(StringMessageEventArgs e)
		{
			device = e.Device;
			if (!e.PieceOfMessage)
			{
				passwordLabel.Text = e.Message;
				Authorization();
			}
			else
			{
				passwordLabel.AddString(e.Message);
			}
		}
		#endregion AuthorizationHandling

		/// <summary>
		/// An empty password does nothing. The label is cleared after every attempt, whether Login
		/// succeeded and hid the form or failed.
		/// </summary>
		private void Authorization()
		{
			if (passwordLabel.Text == "")
				return;

			if (domainService.Login(passwordLabel.Text, device))
				ChildHide();
			passwordLabel.Text = "";
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			Authorization();
		}

		private void CashierLoginForm_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e)
		{
			// The okButton's Tag is only checked if it holds a FastKey. A match runs Authorization
			// without setting IsCommit, while the language key does set it.
			if (okButton.Tag is FastKey)
				if (((FastKey)okButton.Tag).Key == e.Key)
				{
					Authorization();
					return;
				}
			if (e.Key == domainService.CurrentCashProfile.CashFastKeys[FastKeys.F3].Key)
			{
				LanguageChanged();
				e.IsCommit = true;
			}

		}

		private void CashierLoginForm_ChildHided(object sender, System.EventArgs e)
		{
			deviceManager.AutorizationMessage -= new AutorizationMessageEventHandler(deviceManager_AutorizationMessage);
		}


		private void CashierLoginForm_ChildShowed(object sender, System.EventArgs e)
		{
			deviceManager.AutorizationMessage += new AutorizationMessageEventHandler(deviceManager_AutorizationMessage);
			LocalCompManagment.ActivateApplication(this);
		}

		private void languageButton_Click(object sender, System.EventArgs e)
		{
			LanguageChanged();
		}

		/// <summary>
		/// Moves to the next installed input language, wrapping to the first. With three installed
		/// languages, index 1 goes to 2 and index 2 goes to 0. If the current language is not in
		/// the list, nothing changes.
		/// </summary>
		private void LanguageChanged()
		{
			int index = System.Windows.Forms.InputLanguage.InstalledInputLanguages.IndexOf(
				System.Windows.Forms.InputLanguage.CurrentInputLanguage);
			if (index == -1)
				return;
			if (index < System.Windows.Forms.InputLanguage.InstalledInputLanguages.Count - 1)
			{
				System.Windows.Forms.InputLanguage.CurrentInputLanguage =
					System.Windows.Forms.InputLanguage.InstalledInputLanguages[index + 1];
			}
			else
				if (System.Windows.Forms.InputLanguage.InstalledInputLanguages.Count > 0)
			{
				System.Windows.Forms.InputLanguage.CurrentInputLanguage =
					System.Windows.Forms.InputLanguage.InstalledInputLanguages[0];
			}
		}

		private void CashierLoginForm_AppInputLanguageChanged(object sender, System.Windows.Forms.InputLanguageChangedEventArgs e)
		{
			languageButton.Text = System.Windows.Forms.InputLanguage.CurrentInputLanguage.Culture.TwoLetterISOLanguageName.ToUpper();
		}

		private void virtualKeyboard_Click(object sender, System.EventArgs e)
		{
			domainService.VirtualKeyboard(true);
		}

	}
}
