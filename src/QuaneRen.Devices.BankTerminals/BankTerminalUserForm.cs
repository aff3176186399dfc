// Stand-in for the bank terminal driver's own user form (IBankTerminalUserForm), shown from the extended menu:
// "сверка итогов" on the terminal stand-in (stubs/QuaneRen.Devices/BankTerminals/TextBankTerminal.cs), its slip
// printed on the fiscal printer. It lives in src, not in stubs, because the interface hands the cash desk a
// ChildBaseForm, a src type that stubs cannot reference.
using System;
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.Devices.BankTerminals
{
	/// <summary>
	/// Форма банковского терминала: сверка итогов
	/// </summary>
	public class BankTerminalUserForm : ChildBaseForm, IBankTerminalUserForm
	{
		private readonly DeviceManager.MPBankTerminalManager manager;
		private readonly FlatButton endOfDayButton = new FlatButton();
		private readonly FlatButton exitButton = new FlatButton();
		private readonly Label infoLabel = new Label();

		public BankTerminalUserForm(DeviceManager.MPBankTerminalManager manager)
		{
			this.manager = manager;
			captionLabel.Text = "Банковский терминал: " + manager.Terminal.BankName;
			infoLabel.Dock = DockStyle.Fill;
			infoLabel.Font = new Font(Font.FontFamily, 14);
			infoLabel.Padding = new Padding(20);
			infoLabel.Text = "Сверка итогов: операции терминала после прошлой сверки, слип печатается на принтере кассы.";
			Controls.Add(infoLabel);
			infoLabel.BringToFront();
			foreach (FlatButton button in new FlatButton[] { endOfDayButton, exitButton })
			{
				button.Dock = DockStyle.Right;
				button.Width = 260;
				infoPanel.Controls.Add(button);
			}
			endOfDayButton.Click += delegate { EndOfDay(); };
			exitButton.Click += delegate { ChildHide(); };
			ChildShowed += BankTerminalUserForm_ChildShowed;
			FastKeyPressed += BankTerminalUserForm_FastKeyPressed;
		}

		public ChildBaseForm GetForm()
		{
			return this;
		}

		private void EndOfDay()
		{
			TerminalAnswer answer = manager.EndOfDay();
			domainService.PrintSlip(answer.Slip);
			infoLabel.Text = string.Join(Environment.NewLine, answer.Slip);
		}

		private void BankTerminalUserForm_ChildShowed(object sender, EventArgs e)
		{
			InitFastButton(endOfDayButton, FastKeys.DialogOk, false, false, false, true);
			endOfDayButton.Text += " - Сверка итогов";
			InitFastButton(exitButton, FastKeys.DialogCancel, false, false, false, true);
			exitButton.Text += " - Выход";
			RegisterFastKeys();
		}

		private void BankTerminalUserForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
			CashProfile profile = CashProfile.GetUniqueInstance();
			if (e.Key == profile.CashFastKeys[FastKeys.DialogOk].Key)
			{
				EndOfDay();
				e.IsCommit = true;
			}
			else if (e.Key == profile.CashFastKeys[FastKeys.DialogCancel].Key)
			{
				ChildHide();
				e.IsCommit = true;
			}
		}
	}
}
