/*
 * Shows a small dialog with the running assembly's version, the cash desk and sales area numbers
 * and the cashier's name, all read from the CashProfile singleton when the form is built. The OK
 * button and the DialogOk and DialogCancel fast keys all close it through ChildHide, and it
 * returns nothing to the caller.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// О программе: версия программы, касса и кассир
	/// </summary>
	public class AboutForm : DialogBoxBaseForm
	{
		private readonly Label aboutLabel = new Label();
		private readonly FlatButton okButton = new FlatButton();

		public AboutForm()
		{
			// Profile.Cashier must already be set, because its Name is read into the label. The
			// text is fixed at construction and does not follow later profile changes.
			CashProfile profile = CashProfile.GetUniqueInstance();
			captionLabel.Text = "О программе";
			aboutLabel.Dock = DockStyle.Fill;
			aboutLabel.TextAlign = ContentAlignment.MiddleCenter;
			aboutLabel.Font = new Font(Font.FontFamily, 12F, FontStyle.Bold);
			aboutLabel.Text = string.Format("Касса CashDesk, версия {0}\nКасса {1}, торговый зал {2}\nКассир: {3}",
				Assembly.GetExecutingAssembly().GetName().Version, profile.CashDeskId, profile.SareaId, profile.Cashier.Name);
			Controls.Add(aboutLabel);
			aboutLabel.BringToFront();
			okButton.Dock = DockStyle.Right;
			infoPanel.Controls.Add(okButton);
			okButton.Click += delegate { ChildHide(); };
			InitFastButton(okButton, FastKeys.DialogOk, false, true, true, true);
			InitFastButton(FastKeys.DialogCancel, false);
			FastKeyPressed += AboutForm_FastKeyPressed;
		}

		private void AboutForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
			CashProfile profile = CashProfile.GetUniqueInstance();
			// Both keys act the same way here. IsCommit is set only for these two keys, so any
			// other key stays unhandled.
			if (e.Key == profile.CashFastKeys[FastKeys.DialogOk].Key || e.Key == profile.CashFastKeys[FastKeys.DialogCancel].Key)
			{
				ChildHide();
				e.IsCommit = true;
			}
		}
	}
}
