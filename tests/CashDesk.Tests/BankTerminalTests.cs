/*
 * Tests card payments, refunds, cash payouts and terminal menus by playing the cashier's keys on
 * the sale and menu screens, then checking the terminal's operation log, the journal documents and
 * the printed text. Terminal reads a terminal's log back so each test can match the line an
 * operation appended: date;amount in kopecks;operation;authorization code;reference, then any
 * extra parameters as name=value.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;

using QuaneRen.Devices.BankTerminals;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.Globals.CashDesk;
using Xunit;

using static CashDesk.Tests.Ui;

namespace CashDesk.Tests
{
	/// <summary>
	/// Bank terminals
	/// </summary>
	public class BankTerminalTests : PaymentScreens
	{
		/// <summary>
		/// Returns "" when the terminal has not written anything yet, so a test can assert that no
		/// operation reached it.
		/// </summary>
		private static string Terminal(int id)
		{
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bankterminal-" + id + ".txt");
			return File.Exists(file) ? File.ReadAllText(file) : "";
		}

		/// <summary>
		/// Escape on the extra-parameters screen goes back to the payment screen without a terminal
		/// operation; filling both parameters then pays.
		/// </summary>
		[Fact]
		public void TheTerminalsExtraParametersReachTheTransactionAndEscCancelsIt()
		{
			string left = null;
			Ui.Sta(() => Ui.Run(Login, Sale, Sell("1001"),
				Pay("{Down}\r"),
				Ui.On<ChoiceBankTerminalForm>("{Down}\r"),
				Ui.On<BankTerminalExtParamsForm>("\u001b"),
				Ui.On<PaymentForm>(f => { left = Terminal(2); Ui.Type("\r"); }),
				Ui.On<ChoiceBankTerminalForm>("{Up}{Up}{Down}\r"),
				Ui.On<BankTerminalExtParamsForm>("4321{Down}77\r"),
				Ui.On<PaymentForm>(f => { })));
			// Read while the payment screen was up after Escape: terminal 2 had logged nothing.
			Assert.Equal("", left);
			// The code is 2 * 100000 + (0 lines + 1) = 200001; the empty reference leaves ";;"
			// before the two entered parameters.
			Assert.Contains(";4500;Оплата;200001;;Последние 4 цифры карты=4321;Код кассира терминала=77", Terminal(2));
			Assert.Equal("CreditCard=4500", Payments(Domain.Journal.Documents("Sell").Single()));
		}

		/// <summary>
		/// An offline terminal logs no operation: Enter with no code is refused with a message, and
		/// the typed code goes to the receipt.
		/// </summary>
		[Fact]
		public void AnOfflineTerminalTakesTheAuthorizationCodeTheCashierTypes()
		{
			string refused = null;
			Ui.Sta(() => Ui.Run(Login, Sale, Sell("1001"),
				Pay("{Down}\r"),
				Ui.On<ChoiceBankTerminalForm>("{Down}{Down}\r"),
				Ui.On<BankTerminalPaymentForm>("\r"),
				Ui.On<MessageForm>(f => { refused = f.Controls[0].Text; Ui.Type("\r"); }),
				Ui.On<BankTerminalPaymentForm>("654321\r"),
				Ui.On<PaymentForm>(f => { })));
			Assert.Equal("Введите код авторизации", refused);
			Assert.Contains("Банковская карта                   45.00\n   Газпромбанк, код авторизации 654321", Printed);
		}

		[Fact]
		public void ARefundPaidByCardIsARefundOnTheTerminal()
		{
			// Builds the refund receipt in code instead of keys; assigning a terminal carries out
			// the refund.
			Ui.Sta(() => Ui.Run(Login, Ui.On<MainForm>(f =>
			{
				Receipt refund = new Receipt(Receipt.ReceiptType.Refund);
				refund.AddReceiptItem("2001", null, null, false, false);
				refund.CurrentPaymentType = CashDeskPaymentType.CreditCard;
				Domain.PaymentReceipt(refund, refund.RestSum, null, null);
				refund.BankTerminal = refund.BankTerminalsForChoice[0];
			})));
			// 5500 kopecks is 55.00; the first operation on terminal 1 gets code 1 * 100000 + 1 =
			// 100001.
			Assert.Contains(";5500;Возврат;100001;", Terminal(1));
			XmlElement document = Domain.Journal.Documents("Refund").Single();
			Assert.Equal("CreditCard=5500", Payments(document));
			Assert.Contains("КАССОВЫЙ ЧЕК. ВОЗВРАТ ПРИХОДА", Printed);
		}

		[Fact]
		public void ClientWithdrawalIsPaidOutThroughTheTerminalRecordedAndPrinted()
		{
			Ui.Sta(() => Ui.Run(Login,
				Ui.On<MainForm>("{F6}"),
				Ui.On<ChoiceBankTerminalModalForm>("\r"),
				// an empty amount is refused: the screen stays
				Ui.On<ClientWithdrawForm>("\r"),
				Ui.On<ClientWithdrawForm>("1500{Down}\r"),
				Ui.On<MainForm>(f => { })));
			XmlElement document = Domain.Journal.Documents("Withdraw").Single();
			// 1500 entered as rubles is stored as 150000 kopecks, the same amount the terminal
			// logged.
			Assert.Equal("150000", document.GetAttribute("sum"));
			Assert.Equal("Возврат остатка депозита", document.GetAttribute("reason"));
			// The document's auth attribute holds the code the terminal answered with.
			Assert.Contains(";150000;Выдача наличных;" + document.GetAttribute("auth"), Terminal(1));
			Assert.Contains("ВЫДАЧА НАЛИЧНЫХ  N 2", Printed);
			Assert.Contains("Выдано наличными                 1500.00", Printed);
		}

		[Fact]
		public void TheTerminalsOwnFormFromTheExtendedMenuPrintsItsTotals()
		{
			Ui.Sta(() => Ui.Run(Login,
				Ui.On<MainForm>("{F10}"),
				Ui.On<ExtendedMenuForm>("5"),
				Ui.On<ChoiceBankTerminalModalForm>("{Down}\r"),
				Ui.On<BankTerminalUserForm>("\r"),
				Ui.On<BankTerminalUserForm>("\u001b"),
				Ui.On<ExtendedMenuForm>("\u001b")));
			// The totals slip begins with the terminal's header line and the operation name, and
			// it ends up in the printer's output.
			Assert.Contains("Альфа-Банк, терминал 2\nСверка итогов", Printed);
		}
	}
}
