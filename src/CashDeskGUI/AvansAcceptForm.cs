/*
 * Asks the cashier to confirm handing out the selected goods of an advance receipt, and shows the
 * receipt sum from domainService. Confirming, by button or the DialogOk key, calls
 * AcceptAvansReceipt and then hides the dialog. Cancelling, by button or the DialogCancel key,
 * only hides it.
 */
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// Подтверждение выдачи выбранных товаров авансового чека
	/// </summary>
	public class AvansAcceptForm : DialogBoxBaseForm
	{
		private readonly Label sumLabel = new Label();
		private readonly FlatButton okButton = new FlatButton();
		private readonly FlatButton escButton = new FlatButton();

		public AvansAcceptForm()
		{
			captionLabel.Text = "Выдача по авансовому чеку";
			sumLabel.Dock = DockStyle.Fill;
			sumLabel.TextAlign = ContentAlignment.MiddleCenter;
			sumLabel.Font = new Font(Font.FontFamily, 12F, FontStyle.Bold);
			// The sum is read once here, so Market.AvansReceipt must be set before the form is
			// created. A later change to the receipt will not show in the label.
			sumLabel.Text = "Выдать выбранные товары на сумму " + domainService.Market.AvansReceipt.ReceiptSum + "?";
			Controls.Add(sumLabel);
			sumLabel.BringToFront();
			escButton.Dock = DockStyle.Right;
			okButton.Dock = DockStyle.Right;
			infoPanel.Controls.Add(escButton);
			infoPanel.Controls.Add(okButton);
			okButton.Click += delegate { Accept(); };
			escButton.Click += delegate { ChildHide(); };
			InitFastButton(okButton, FastKeys.DialogOk, false, true, true, true);
			InitFastButton(escButton, FastKeys.DialogCancel, false, true, true, true);
			FastKeyPressed += AvansAcceptForm_FastKeyPressed;
		}

		private void Accept()
		{
			// If AcceptAvansReceipt throws, ChildHide is not reached and the dialog stays open.
			domainService.AcceptAvansReceipt();
			ChildHide();
		}

		private void AvansAcceptForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
			CashProfile profile = CashProfile.GetUniqueInstance();
			if (e.Key == profile.CashFastKeys[FastKeys.DialogOk].Key)
			{
				Accept();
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
