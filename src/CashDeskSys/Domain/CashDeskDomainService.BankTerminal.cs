/*
 * Runs card operations on bank terminals: card payment and its cancellation, cash withdrawal from
 * a client's card, and each terminal's own form. A card payment goes through three steps.
 * StartBankTerminalPayment parks the payment on the receipt and picks a terminal.
 * RunBankTerminalPayment sends it to that terminal. EndBankTerminalPayment settles the outcome,
 * either from the terminal's answer or from ConfirmBankTerminalPayment for a terminal with no link
 * to the cash desk. The receipt holds the shared state between these calls: the pending payment,
 * the terminal, the IsPaymenting flag and the status message, and each change is announced through
 * OnStatusChanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using QuaneRen.Devices.BankTerminals;
using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Банковские терминалы: оплата и отмена оплаты картой, выдача наличных клиенту, форма терминала
	/// </summary>
	public partial class CashDeskDomainService
	{
		/// <summary>
		/// Оплата картой: через единственный терминал или через выбранный кассиром
		/// </summary>
		private void StartBankTerminalPayment(Receipt receipt, Payment payment)
		{
			DeviceManager.BankTerminal[] terminals = DeviceManager.GetUniqueInstance().BankTerminals;
			if (terminals.Length == 0)
			{
				// With no terminals configured, the payment is not parked, so the receipt stays as
				// it was.
				ShowDomainMessage(MessageType.Error, CashDeskSysStrings.GetString(1037));
				return;
			}
			receipt.BankTerminalPayment = payment;
			// A single terminal is taken without asking. With two or more, the receipt switches to
			// choice mode so the screen can offer the list.
			if (terminals.Length == 1)
			{
				receipt.BankTerminal = terminals[0];
				return;
			}
			receipt.IsChoiceBankTerminalMode = true;
			receipt.OnStatusChanged();
		}

		/// <summary>
		/// Провести ожидающую оплату картой на терминале чека
		/// </summary>
		public void RunBankTerminalPayment(Receipt receipt)
		{
			Payment payment = receipt.BankTerminalPayment;
			DeviceManager.BankTerminal terminal = receipt.BankTerminal;
			// Both the parked payment and a chosen terminal are required, so a call made before
			// the terminal is chosen does nothing.
			if (payment == null || terminal == null)
				return;
			TransactionInfoParameter[] parameters = terminal.GetTransactionParameters();
			if (parameters.Length > 0)
			{
				BankTerminalExtParamsForm form = new BankTerminalExtParamsForm();
				form.BankTerminalExtParameters = parameters;
				form.ChildShow(TopFormInfo);
				// If the cashier declines the extra transaction parameters, the pending payment is
				// dropped and the receipt returns to normal.
				if (!form.IsOk)
				{
					receipt.BankTerminalPayment = null;
					receipt.OnStatusChanged();
					return;
				}
			}
			payment.BankTerminal = terminal;
			// Refund and Nulabel receipts send money back to the card, so they run as a Refund
			// transaction. Every other receipt type runs as a Purchase.
			receipt.PaymentTransactionType = receipt.Type == Receipt.ReceiptType.Refund || receipt.Type == Receipt.ReceiptType.Nulabel ? TransactionType.Refund : TransactionType.Purchase;
			receipt.BankTerminalStatusMessage = string.Format(terminal.IsOffline ? CashDeskSysStrings.GetString(1039) : CashDeskSysStrings.GetString(1038),
				payment.Sum, terminal.BankName);
			receipt.IsPaymenting = true;
			receipt.OnStatusChanged();
			// An offline terminal is operated by hand, so the method stops here with IsPaymenting
			// set. The flow continues when the cashier enters the auth code through
			// ConfirmBankTerminalPayment.
			if (terminal.IsOffline)
				return;
			TerminalAnswer answer = terminal.Manager.Execute(receipt.PaymentTransactionType, payment.Sum, parameters);
			// A null auth code is how EndBankTerminalPayment recognises a declined transaction.
			EndBankTerminalPayment(receipt, answer.Approved ? answer.AuthCode : null, answer.Slip, answer.Message);
		}

		/// <summary>
		/// Оплата на терминале без связи с кассой проведена кассиром
		/// </summary>
		public void ConfirmBankTerminalPayment(Receipt receipt, string authCode)
		{
			if (string.IsNullOrEmpty(authCode))
			{
				ShowDomainMessage(MessageType.Error, CashDeskSysStrings.GetString(1040));
				return;
			}
			// A hand-entered payment has no slip to print and no terminal message.
			EndBankTerminalPayment(receipt, authCode, null, "");
		}

		/// <summary>
		/// Оплата картой прервана кассиром
		/// </summary>
		public void StopBankTerminalPayment(Receipt receipt)
		{
			receipt.BankTerminalPayment = null;
			receipt.IsPaymenting = false;
			receipt.OnStatusChanged();
		}

		private void EndBankTerminalPayment(Receipt receipt, string authCode, string[] slip, string message)
		{
			Payment payment = receipt.BankTerminalPayment;
			// The pending payment and the busy flag are cleared before branching, so both success
			// and failure leave the receipt ready for another payment.
			receipt.BankTerminalPayment = null;
			receipt.IsPaymenting = false;
			if (authCode == null)
			{
				receipt.OnStatusChanged();
				// The bank name comes from payment.BankTerminal, which RunBankTerminalPayment sets
				// before any answer can arrive.
				ShowDomainMessage(MessageType.Error, payment.BankTerminal.BankName + ": " + message);
				return;
			}
			payment.AuthCode = authCode;
			if (slip != null)
				PrintDocument(receipt, "СЛИП", slip);
			receipt.AddPayment(payment);
			// The receipt is closed here if this payment covers the rest of its sum.
			CloseReceiptIfPaid(receipt);
			receipt.OnStatusChanged();
		}

		/// <summary>
		/// Отменить оплаты чека: оплаты картой отменяются на терминале
		/// </summary>
		protected internal void CancelPayments(Receipt receipt)
		{
			foreach (Payment payment in receipt.Payments)
			{
				// Payments with no auth code, and payments made on offline terminals, are not
				// reversed on a terminal. They are still removed by ClearPayments below.
				if (payment.AuthCode == null || payment.BankTerminal.IsOffline)
					continue;
				TerminalAnswer answer = payment.BankTerminal.Manager.Cancel(payment.Sum, payment.AuthCode);
				if (answer.Approved)
					PrintDocument(receipt, "СЛИП", answer.Slip);
				else
					ShowDomainMessage(MessageType.Error, payment.BankTerminal.BankName + ": " + answer.Message);
			}
			// All payments are cleared even when a terminal refuses to cancel; in that case the
			// cashier sees only the error message.
			receipt.ClearPayments();
		}

		/// <summary>
		/// Терминал, связанный с кассой, для операции: единственный или выбранный кассиром (null - не выбран)
		/// </summary>
		private DeviceManager.BankTerminal ChooseBankTerminal()
		{
			// Only terminals linked to the cash desk count here, because withdrawal and the
			// terminal's own form need a live connection.
			DeviceManager.BankTerminal[] terminals = Array.FindAll(DeviceManager.GetUniqueInstance().BankTerminals, t => !t.IsOffline);
			if (terminals.Length == 0)
			{
				ShowDomainMessage(MessageType.Error, CashDeskSysStrings.GetString(1037));
				return null;
			}
			if (terminals.Length == 1)
				return terminals[0];
			ChoiceBankTerminalModalForm form = new ChoiceBankTerminalModalForm();
			form.BankTerminals = terminals;
			form.ChildShow(TopFormInfo);
			// The form's BankTerminal is null if the cashier closes the form without choosing.
			return form.BankTerminal;
		}

		/// <summary>
		/// Собственная форма терминала (из расширенного меню)
		/// </summary>
		private void ShowChosenBankTerminalUserForm()
		{
			DeviceManager.BankTerminal terminal = ChooseBankTerminal();
			if (terminal != null)
				terminal.Manager.UserForm.GetForm().ChildShow(TopFormInfo);
		}

		/// <summary>
		/// Напечатать слип терминала
		/// </summary>
		public void PrintSlip(string[] slip)
		{
			Printer.Print("СЛИП", slip);
		}

		#region Выдача наличных клиенту
		/// <summary>
		/// Выдача наличных с карты клиента: выбор терминала и экран выдачи
		/// </summary>
		public void ClientWithdraw()
		{
			DeviceManager.BankTerminal terminal = ChooseBankTerminal();
			if (terminal == null)
				return;
			ClientWithdrawForm form = new ClientWithdrawForm();
			form.BankTerminal = terminal.Manager;
			form.ChildShow(TopFormInfo);
		}

		/// <summary>
		/// Причины выдачи наличных (data/ClientWithdrawReasons.xml)
		/// </summary>
		public TxtBinInfo[] ClientWithdrawReasons
		{
			get
			{
				List<TxtBinInfo> reasons = new List<TxtBinInfo>();
				foreach (XmlElement reason in CurrentCashProfile.LoadData("ClientWithdrawReasons.xml").SelectNodes("reason"))
					reasons.Add(new TxtBinInfo(int.Parse(reason.GetAttribute("id")), TxtBinCls.None, 0, reason.GetAttribute("text")));
				return reasons.ToArray();
			}
		}

		/// <summary>
		/// Выдать наличные с карты клиента через терминал: слип и документ выдачи печатаются, выдача записывается в журнал
		/// </summary>
		public bool CreateClientWithdraw(Money sum, TxtBinInfo reason, DeviceManager.MPBankTerminalManager bankTerminal)
		{
			TerminalAnswer answer = bankTerminal.CashOut(sum);
			if (!answer.Approved)
			{
				ShowDomainMessage(MessageType.Error, bankTerminal.Terminal.BankName + ": " + answer.Message);
				return false;
			}
			PrintSlip(answer.Slip);
			List<string> lines = new List<string>();
			if (CurrentCashProfile.Cashier != null)
				lines.Add("Кассир: " + CurrentCashProfile.Cashier.Name);
			lines.Add(Line("Выдано наличными", sum.ToString()));
			lines.Add("Причина: " + reason.Text);
			lines.Add(bankTerminal.Terminal.BankName + ", код авторизации " + answer.AuthCode);
			// Print returns the printed document's number, which becomes the journal document
			// number.
			int number = Printer.Print("ВЫДАЧА НАЛИЧНЫХ", lines);
			XmlElement document = Journal.NewDocument("Withdraw");
			document.SetAttribute("number", number.ToString());
			document.SetAttribute("cashier", CurrentCashProfile.Cashier == null ? "0" : CurrentCashProfile.Cashier.CashierId.ToString());
			// The sum is written with the invariant culture so the journal reads the same under
			// any regional settings.
			document.SetAttribute("sum", sum.DecimalAmount.ToString(CultureInfo.InvariantCulture));
			// The shift number is the last Z report plus one, which marks the document as
			// belonging to the open shift.
			document.SetAttribute("z", (Printer.ZReportNumber + 1).ToString());
			document.SetAttribute("reason", reason.Text);
			document.SetAttribute("terminal", bankTerminal.Terminal.Id.ToString());
			document.SetAttribute("auth", answer.AuthCode);
			Journal.Add(document);
			Printer.AddToCounter("Withdraw", sum.DecimalAmount);
			Drawer.Open();
			return true;
		}
		#endregion
	}
}
