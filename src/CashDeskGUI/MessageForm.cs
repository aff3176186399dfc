/*
 * Shows one dialog that serves for errors, confirmations, questions and plain messages. Every
 * public method goes through Ask. Ask sets the texts and binds the OK key. For questions it binds
 * Cancel to a visible button; for plain messages it binds Cancel to the key alone. It then shows
 * the form over the main form and returns the answer that Answer stored before hiding.
 */
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// Сообщение или вопрос кассиру
	/// </summary>
	public class MessageForm : DialogBoxBaseForm
	{
		private readonly Label messageLabel = new Label();
		private readonly FlatButton okButton = new FlatButton();
		private readonly FlatButton cancelButton = new FlatButton();
		/// <summary>
		/// Holds the answer from the last showing: true for OK, false for Cancel.
		/// </summary>
		private bool result;

		public MessageForm()
		{
			messageLabel.Dock = DockStyle.Fill;
			messageLabel.TextAlign = ContentAlignment.MiddleCenter;
			messageLabel.Font = new Font(Font.FontFamily, 12F, FontStyle.Bold);
			Controls.Add(messageLabel);
			messageLabel.BringToFront();
			okButton.Dock = DockStyle.Right;
			cancelButton.Dock = DockStyle.Right;
			infoPanel.Controls.Add(okButton);
			infoPanel.Controls.Add(cancelButton);
			okButton.Click += delegate { Answer(true); };
			cancelButton.Click += delegate { Answer(false); };
			FastKeyPressed += MessageForm_FastKeyPressed;
		}

		public void ShowError(string text)
		{
			Ask("Ошибка", text, false);
		}

		public bool ShowErrorConfirm(string text)
		{
			return Ask("Ошибка", text, true);
		}

		public bool ShowQuestion(string text)
		{
			return Ask("Вопрос", text, true);
		}

		public void ShowMessage(string text)
		{
			Ask("Сообщение", text, false);
		}

		private bool Ask(string caption, string text, bool question)
		{
			captionLabel.Text = caption;
			messageLabel.Text = text;
			InitFastButton(okButton, FastKeys.DialogOk, false, true, true, true);
			if (question)
				InitFastButton(cancelButton, FastKeys.DialogCancel, false, true, true, true);
			else
				InitFastButton(FastKeys.DialogCancel, false);
			// Plain messages hide the Cancel button, but the DialogCancel key still closes them
			// and answers false.
			cancelButton.Visible = question;
			ChildShow(CashDeskDomainService.GetUniqueInstance().MainForm.ChildInfo);
			// ChildShow has returned by the time result is read. Callers such as
			// CashCalculatorNewForm.Clear read the answer and then close the form.
			return result;
		}

		private void Answer(bool yes)
		{
			// The answer is stored before ChildHide, so it is already in place when Ask reads it.
			result = yes;
			ChildHide();
		}

		private void MessageForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
			CashProfile profile = CashProfile.GetUniqueInstance();
			if (e.Key == profile.CashFastKeys[FastKeys.DialogOk].Key)
				Answer(true);
			else if (e.Key == profile.CashFastKeys[FastKeys.DialogCancel].Key)
				Answer(false);
			else
				return;
			e.IsCommit = true;
		}
	}
}
