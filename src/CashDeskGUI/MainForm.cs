/*
 * Runs the full-screen start screen. The constructor registers the form with the domain service
 * and builds one button for each cash desk action; each action can also be run by its fast key
 * through the actions table. When the form is first shown, it runs the cashier login dialog. If no
 * cashier is set, the form closes; otherwise it reveals the buttons. Fast keys are dispatched only
 * while no child form is open, and a one-minute timer refreshes the bottom message line.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// Главная форма кассы: вход кассира и переход к экранам кассы
	/// </summary>
	public class MainForm : CashDeskBaseForm
	{
		private readonly FlowLayoutPanel entryPanel = new FlowLayoutPanel();
		private readonly Label cashierLabel = new Label();
		private readonly Label messageLabel = new Label();
		private readonly Timer messageTimer = new Timer();
		private ExtendedMenuForm extendedMenuForm;

		public MainForm()
		{
			isMainForm = true;
			// MessageForm.Ask shows itself over domainService.MainForm, so this must be set before
			// any message or question is displayed.
			domainService.MainForm = this;
			Text = "CashDesk";
			StartPosition = FormStartPosition.Manual;
			Bounds = Screen.PrimaryScreen.Bounds;
			entryPanel.Dock = DockStyle.Fill;
			entryPanel.Padding = new Padding(20);
			// The panel stays hidden until MainForm_Shown confirms that a cashier is logged in.
			entryPanel.Visible = false;
			cashierLabel.Dock = DockStyle.Fill;
			cashierLabel.TextAlign = ContentAlignment.MiddleLeft;
			topButtonPanel.Controls.Add(cashierLabel);
			messageLabel.Dock = DockStyle.Fill;
			messageLabel.TextAlign = ContentAlignment.MiddleLeft;
			messageLabel.Text = MessageHolder.Message;
			bottomPanel.Controls.Add(messageLabel);
			// сообщение сменяется в MessageHolder раз в пять минут: читаем его снова каждую минуту
			messageTimer.Interval = 60000;
			messageTimer.Tick += delegate { messageLabel.Text = MessageHolder.Message; };
			// The timer is released together with the form.
			Disposed += delegate { messageTimer.Dispose(); };
			messageTimer.Start();
			Controls.Add(entryPanel);
			entryPanel.BringToFront();
			AddEntry("Продажа", FastKeys.ShowReceiptBody, ShowReceiptBody);
			AddEntry("Расширенное меню", FastKeys.ShowExtendedMenu, ShowExtendedMenu);
			AddEntry("Курсы валют", FastKeys.ShowExchangeRates, delegate { domainService.EnterExchangeRates(); });
			AddEntry("Калькулятор наличных", FastKeys.ShowCashCalculator, delegate { new CashCalculatorForm().ChildShow(ChildInfo); });
			AddEntry("Выдача наличных по карте", FastKeys.ClientWithdraw, delegate { domainService.ClientWithdraw(); });
			AddEntry("Возврат", FastKeys.FindRefundReceipt, delegate { domainService.FindRefundReceipt(); });
			// The halls entry exists only in restaurant mode, so its fast key does nothing in
			// other modes.
			if (CashProfile.GetUniqueInstance().Parameters[CashPvg.RestaurantMode])
				AddEntry("Залы", FastKeys.ShowHalls, delegate { domainService.EnterHallChoise(); });
			AddEntry("Аннулирование чека", FastKeys.ShowNulabelReceipt, delegate { domainService.EnterNulabelReceipt(); });
			AddEntry("Выдача по авансу", FastKeys.ShowAvansReceipt, delegate { domainService.EnterAvansReceipt(); });
			FastKeyPressed += MainForm_FastKeyPressed;
			Shown += MainForm_Shown;
		}

		private void AddEntry(string text, FastKeys fastKey, EventHandler action)
		{
			FlatButton button = new FlatButton();
			button.Size = new Size(260, 60);
			// A button click and the fast key run the same action. A second entry with the same
			// FastKeys value replaces the earlier action in the table.
			button.Click += action;
			entryPanel.Controls.Add(button);
			InitFastButton(button, fastKey, false, false, true, true);
			button.Tag = CashProfile.GetUniqueInstance().CashFastKeys[fastKey];
			actions[fastKey] = action;
		}

		private readonly System.Collections.Generic.Dictionary<FastKeys, EventHandler> actions =
			new System.Collections.Generic.Dictionary<FastKeys, EventHandler>();

		private void MainForm_Shown(object sender, EventArgs e)
		{
			new CashierLoginForm().ChildShow(ChildInfo);
			CashProfile.CashierInfo cashier = CashProfile.GetUniqueInstance().Cashier;
			// Cashier is read right after the login dialog. Null means no cashier was set, and in
			// that case the form closes.
			if (cashier == null)
			{
				Close();
				return;
			}
			cashierLabel.Text = "Кассир: " + cashier.Name;
			entryPanel.Visible = true;
			IsTopForm = true;
		}

		private void ShowExtendedMenu(object sender, EventArgs e)
		{
			// The extended menu is built on first use, and the same instance is shown on every
			// later call.
			if (extendedMenuForm == null)
				extendedMenuForm = new ExtendedMenuForm();
			extendedMenuForm.ChildShow(ChildInfo);
		}

		private void ShowReceiptBody(object sender, EventArgs e)
		{
			domainService.EnterReceiptBody();
		}

		private void MainForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
			// Fast keys are ignored while a child form is open, so start screen actions cannot
			// fire beneath a dialog.
			if (ChildForm != null)
				return;
			foreach (System.Collections.Generic.KeyValuePair<FastKeys, EventHandler> action in actions)
			{
				if (CashProfile.GetUniqueInstance().CashFastKeys[action.Key].Key == e.Key)
				{
					// The first matching entry runs and the loop stops. A key with no entry leaves
					// IsCommit unset.
					e.IsCommit = true;
					action.Value(this, EventArgs.Empty);
					return;
				}
			}
		}
	}
}
