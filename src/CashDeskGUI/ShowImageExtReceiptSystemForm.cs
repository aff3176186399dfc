/*
 * Dialog showing one image scaled to fit, with a single Ok button. The button and the DialogOk
 * fast key, registered on each show, both close it through ChildHide.
 */
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// Картинка внешней системы перед загрузкой чека из неё
	/// </summary>
	public class ShowImageExtReceiptSystemForm : DialogBoxBaseForm
	{
		private readonly PictureBox picture = new PictureBox();
		private readonly FlatButton okButton = new FlatButton();

		public ShowImageExtReceiptSystemForm()
		{
			picture.Dock = DockStyle.Fill;
			// Zoom fits the image inside the box and keeps its aspect ratio.
			picture.SizeMode = PictureBoxSizeMode.Zoom;
			Controls.Add(picture);
			picture.BringToFront();
			okButton.Dock = DockStyle.Right;
			infoPanel.Controls.Add(okButton);
			okButton.Click += delegate { ChildHide(); };
			ChildShowed += delegate
			{
				InitFastButton(okButton, FastKeys.DialogOk, false, true, true, true);
				RegisterFastKeys();
			};
			FastKeyPressed += delegate(object sender, FastKeyPressedEventArgs e)
			{
				// Any other fast key is left uncommitted for other handlers.
				if (e.Key != CashProfile.GetUniqueInstance().CashFastKeys[FastKeys.DialogOk].Key)
					return;
				e.IsCommit = true;
				ChildHide();
			};
		}

		public Image Image
		{
			get { return picture.Image; }
			set { picture.Image = value; }
		}
	}
}
