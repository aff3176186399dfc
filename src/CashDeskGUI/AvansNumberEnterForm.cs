/*
 * Collects an advance receipt number from the keyboard, a scanner or the on-screen buttons, shows
 * it in barcodeLabel and passes that text to domainService.FindAvansReceipt. Each ChildShowed
 * clears the fields and selects sareaId. Device events are subscribed on FormActivated and removed
 * on FormDeactivated, so only the active form reacts to input. Because those events can arrive on
 * another thread, their handlers marshal to the UI thread before touching controls. Ok searches
 * and Esc hides the form, whether they come from buttons or fast keys.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.CashDeskSys;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    public partial class AvansNumberEnterForm : ChildBaseForm
    {
		public AvansNumberEnterForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Runs on every ChildShowed, so input and selection reset each time the form is shown;
		/// buttons are bound to fast keys before RegisterFastKeys.
		/// </summary>
		private void Init()
		{
			InitFastButton(okButton, FastKeys.Ok, false, false, true, true);
			InitFastButton(escButton, FastKeys.Esc, false, false, true, true);

			RegisterFastKeys();

			barcodeLabel.Text = "";
			sRecNum.Text = "";
			sessId.Text = "";
			systemId.Text = "";
			sareaId.Text = "";

			// Cleared first because Init repeats on every show; otherwise each show would append
			// the four labels again.
			selectControls.Clear();
			selectControls.Add(sareaId);
			selectControls.Add(systemId);
			selectControls.Add(sessId);
			selectControls.Add(sRecNum);

			SelectControl(sareaId);
		}

		/// <summary>
		/// Resets every label to 14pt, height 24 at top 3, then the chosen one to 16pt bold, height
		/// 30 at top 0, so it spans 0–30 instead of 3–27 and grows 3 px each way.
		/// </summary>
		private void SelectControl(StringLabel control)
		{
			foreach (StringLabel c in selectControls)
			{
				c.Font = new System.Drawing.Font("Arial", 14F, FontStyle.Regular);
				c.Height = 24;
				c.Location = new Point(c.Location.X, 3);
			}

			control.Font = new System.Drawing.Font("Arial", 16F, FontStyle.Bold);
			control.Height = 30;
			control.Location = new Point(control.Location.X, 0);
		}

		public void FindAvansReceiptOk()
		{
			domainService.FindAvansReceipt(barcodeLabel.Text);
		}

		public void FindAvansReceiptCancel()
		{
			ChildHide();
		}

		private void AvansNumberEnterForm_ChildShowed(object sender, EventArgs e)
		{
			Init();
		}

		private void escButton_Click(object sender, EventArgs e)
		{
			FindAvansReceiptCancel();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			FindAvansReceiptOk();
		}

		private void AvansNumberEnterForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
			CashProfile cashProfile = CashProfile.GetUniqueInstance();

			// Ok is matched before Esc; IsCommit is set only for these two keys, leaving others
			// uncommitted.
			if (e.Key == cashProfile.CashFastKeys[FastKeys.Ok].Key)
			{
				FindAvansReceiptOk();
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.Esc].Key)
			{
				FindAvansReceiptCancel();
				e.IsCommit = true;
			}
		}

		private void AvansNumberEnterForm_FormActivated(object sender, EventArgs e)
		{
			// Must stay paired with the removal on deactivation, or each activation adds another
			// handler and one input triggers several searches.
			deviceManager.KeyBoardMessage += new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
			deviceManager.ArticleMessage += new DeviceManager.ArticleMessageEventHandler(deviceManager_ArticleMessage);
		}

		private void AvansNumberEnterForm_FormDeactivated(object sender, EventArgs e)
		{
			deviceManager.KeyBoardMessage -= new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
			deviceManager.ArticleMessage -= new DeviceManager.ArticleMessageEventHandler(deviceManager_ArticleMessage);
		}

		#region Работа с вводом с клавиатуры

		private delegate void KeyBoardMessageDelegate(DeviceManager.StringMessageEventArgs e);

		private void KeyBoardMessage(DeviceManager.StringMessageEventArgs e)
		{
			// Keyboard pieces accumulate in the label; the final message replaces the whole text
			// and starts the search.
			if (e.PieceOfMessage)
			{
				barcodeLabel.AddString(e.Message);
			}
			else
			{
				barcodeLabel.Text = e.Message;
				FindAvansReceiptOk();
			}
		}
		
		private void deviceManager_KeyBoardMessage(object sender, DeviceManager.StringMessageEventArgs e)
		{
			// Invoke blocks until KeyBoardMessage has run on the UI thread.
			if (InvokeRequired)
			{
				KeyBoardMessageDelegate improvedDelegate = new KeyBoardMessageDelegate(KeyBoardMessage);
				base.Invoke(improvedDelegate, new Object[] { e });
			}
			else
			{
				KeyBoardMessage(e);
			}


		}

		#endregion


		#region Работа с информацией со сканера
		
		private delegate void ArticleMessageDelegate(DeviceManager.StringMessageEventArgs e);

		public void ArticleMessage(DeviceManager.StringMessageEventArgs e)
		{
			// Scanner pieces are ignored, and complete card reader messages never start a search.
			if (!e.PieceOfMessage && e.Device.DeviceType != QuaneRen.Devices.DeviceType.CardReader)
			{
				barcodeLabel.Text = e.Message;
				FindAvansReceiptOk();
			}
		}

		private void deviceManager_ArticleMessage(object sender, DeviceManager.StringMessageEventArgs e)
		{
			if (InvokeRequired)
			{
				ArticleMessageDelegate improvedDelegate = new ArticleMessageDelegate(ArticleMessage);
				base.Invoke(improvedDelegate, new Object[] { e });
			}
			else
			{
				ArticleMessage(e);
			}
		}
		
		#endregion

		private void flatButton5_Click(object sender, EventArgs e)
		{
			domainService.VirtualKeyboard(false);
		}
    }
}
