/*
 * Sells articles on the sale screen and pays for them on the payment screen with cash, cards
 * through bank terminals, currencies, bonuses and credit. It checks the receipt state, the journal
 * documents, the printed text and the terminal log. PaymentScreens resets everything through
 * Ui.Fresh in its constructor, which xUnit runs before each test, and supplies shared steps and
 * readers. Sell types codes and F12, Pay waits until the payment form shows the receipt sum,
 * Printed reads the printer's output file, and Payments flattens a journal document's payment
 * elements.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.Globals.CashDesk;
using Xunit;

using static CashDesk.Tests.Ui;

namespace CashDesk.Tests
{
	/// <summary>
	/// Tests that sell on the sale screen (F2, codes, F12) and pay on the payment screen; each starts with
	/// an empty journal, printer and terminals
	/// </summary>
	public abstract class PaymentScreens
	{
		/// <summary>
		/// Shared by the derived tests: after Login, F2 on the main form opens the sale screen.
		/// </summary>
		protected static readonly Ui.Step Sale = Ui.On<MainForm>("{F2}");

		protected PaymentScreens()
		{
			Ui.Fresh();
		}

		/// <summary>
		/// Codes typed on the sale screen, then F12 to pay
		/// </summary>
		protected static Ui.Step Sell(params string[] codes)
		{
			// Each code gets its own Enter before the final F12; for example, Sell("1001", "2001")
			// types 1001, Enter, 2001, Enter, F12.
			return Ui.On<ReceiptBodyForm>(string.Concat(codes.Select(c => c + "\r")) + "{F12}");
		}

		/// <summary>
		/// Keys on the payment screen once the sale screen has filled it with the open receipt
		/// </summary>
		protected static Ui.Step Pay(string keys, Action<PaymentForm> check = null)
		{
			// The step waits until the sum label is visible and not empty, so the keys cannot
			// reach a payment form not yet filled with the receipt.
			return Ui.When<PaymentForm>(f => f.Controls.Find("receiptSumLabel", true)[0].Visible && f.Controls.Find("receiptSumLabel", true)[0].Text != "", f =>
			{
				// check runs before the keys, so it sees the receipt as it stands before this
				// payment step.
				if (check != null)
					check(f);
				Ui.Type(keys);
			});
		}

		protected static string Printed
		{
			// Carriage returns are removed so the expected texts in the assertions can use line
			// feeds only.
			get { return File.ReadAllText(Domain.Printer.OutputFile).Replace("\r", ""); }
		}

		protected static string Payments(XmlElement document)
		{
			// Returns type=sum pairs in document order; for example, two cash payments of 5000
			// give "Cash=5000 Cash=5000".
			return string.Join(" ", document.SelectNodes("payment").Cast<XmlElement>().Select(p => p.GetAttribute("type") + "=" + p.GetAttribute("sum")));
		}

		protected static string Label(Form form, string name)
		{
			// Searches nested controls and takes the first match; if no control has that name, the
			// [0] throws IndexOutOfRangeException.
			return form.Controls.Find(name, true)[0].Text;
		}
	}

	/// <summary>
	/// Payment
	/// </summary>
	public class PaymentTests : PaymentScreens
	{
		[Fact]
		public void CashLessThanTheSumLeavesTheRestThenChangeClosesPrintsJournalsAndStartsTheNextReceipt()
		{
			string rest = null, change = null;
			Receipt paid = null;
			// The total is 100.00: 50 leaves 50.00 to pay, then 100 overpays by 50.00, which the
			// cashier's label shows as change.
			Ui.Sta(() => Ui.Run(Login, Sale, Sell("1001", "2001"),
				Pay("50\r"),
				Ui.On<PaymentForm>(f => { rest = Label(f, "restSumLabel"); paid = Domain.Slots.CurrentReceipt; Ui.Type("100"); }),
				Ui.On<PaymentForm>(f => { change = Label(f, "restSumCashierLabel"); Ui.Type("\r\u001b"); }),
				Ui.On<ReceiptBodyForm>(f => { })));
			Assert.Equal("50.00 руб.", rest);
			Assert.Equal("50.00 руб.", change);
			Assert.False(paid.IsOpen);
			// Closing starts a new current receipt, so the reference taken during payment is the
			// closed one.
			Assert.NotSame(paid, Domain.Slots.CurrentReceipt);
			XmlElement document = Domain.Journal.Documents("Sell").Single();
			Assert.Equal("10000", document.GetAttribute("sum"));
			Assert.Equal("Cash=5000 Cash=5000", Payments(document));
			Assert.Contains("Хлеб белый\n   1 x 45.00                     = 45.00\nМыло хозяйственное", Printed);
			Assert.Contains("ИТОГ                              100.00\nНаличные                           50.00\n" +
				"Наличные                          100.00\nСДАЧА                              50.00", Printed);
			// The counter holds the receipt sum of 10000, not the 150.00 handed over.
			Assert.Equal(10000m, Domain.Printer.GetCounter("Sell.Cash"));
		}

		[Fact]
		public void TypeKeysChooseThePaymentAndTheRestIsPaidByCardThroughTheChosenTerminal()
		{
			CashDeskPaymentType chosen = CashDeskPaymentType.Cash;
			// 490 in cash leaves 2000.00 of the 2490.00. Down, Down, Up moves the payment type to
			// credit card, and the next Enter pays the rest through the terminal chosen with
			// Enter.
			Ui.Sta(() => Ui.Run(Login, Sale, Sell("2003"),
				Pay("490\r{Down}{Down}{Up}", f => { }),
				Ui.On<PaymentForm>(f => { chosen = Domain.Slots.CurrentReceipt.CurrentPaymentType; Ui.Type("\r"); }),
				Ui.On<ChoiceBankTerminalForm>("\r"),
				Ui.On<PaymentForm>("\u001b"),
				Ui.On<ReceiptBodyForm>(f => { })));
			Assert.Equal(CashDeskPaymentType.CreditCard, chosen);
			XmlElement document = Domain.Journal.Documents("Sell").Single();
			Assert.Equal("Cash=49000 CreditCard=200000", Payments(document));
			Assert.Contains("СЛИП  N 1", Printed);
			Assert.Contains("Сумма: 2000.00\nКод авторизации: 100001\nОДОБРЕНО", Printed);
			Assert.Contains("Банковская карта                 2000.00\n   Сбербанк, код авторизации 100001", Printed);
		}

		[Fact]
		public void SeveralCurrenciesPayTheReceiptWithChangeInRoubles()
		{
			// The flag makes Enter on the payment screen open the multi-currency form used below.
			Param("MultyPaymentMode", "true");
			string question = null;
			Ui.Sta(() => Ui.Run(Login, Sale, Sell("2003"),
				Pay("\r"),
				// 20 USD (1810.00), 10 EUR (982.00): 302.00 change in roubles
				Ui.On<EnterMultyCurrencyPaymentForm>("{Down}20\r{Down}10\r{Up}{Up}\r"),
				Ui.On<MessageForm>(f => { question = f.Controls[0].Text; Ui.Type("\r"); }),
				Ui.On<PaymentForm>("\u001b"),
				Ui.On<ReceiptBodyForm>(f => { })));
			Assert.Equal("Закрыть чек?", question);
			// The journal records the receipt sum as one cash payment, not the currencies handed
			// over.
			Assert.Equal("Cash=249000", Payments(Domain.Journal.Documents("Sell").Single()));
			Assert.Contains("   внесено USD (курс 90.50)        20.00", Printed);
			Assert.Contains("   сдача RUB (курс 1)             302.46", Printed);
		}

		[Fact]
		public void TwoCurrenciesPayTheEnteredSumAndTheChangeIsLeft()
		{
			// The flag makes Enter on the payment screen open the two-currency form used below.
			Param("OfferChangePaymentMode", "true");
			Receipt receipt = null;
			Ui.Sta(() => Ui.Run(Login, Sale, Sell("2003"),
				Pay("\r", f => receipt = Domain.Slots.CurrentReceipt),
				// 2000 BYN and 5 000 000 BYR (500 BYN) for 2490: 10 BYN given back
				Ui.On<EnterTwoCurrencyPaymentForm>("2000\r{Down}5000000\r{Up}\r"),
				Ui.On<PaymentForm>(f => { })));
			Assert.False(receipt.IsOpen);
			// 2000 plus 500 against 2490 leaves 10.00, kept as a ChangeSum of 1000 on the closed
			// receipt.
			Assert.Equal(new Money(1000), receipt.ChangeSum);
			Assert.Equal("Cash=249000", Payments(Domain.Journal.Documents("Sell").Single()));
		}

		[Fact]
		public void TwoCurrenciesRefuseTooLittleChangeInTheSecondCurrencyOnceTheFirstHasGivenSome()
		{
			Param("OfferChangePaymentMode", "true");
			string refused = null;
			Receipt receipt = null;
			Ui.Sta(() => Ui.Run(Login, Sale, Sell("2003"),
				Pay("\r", f => receipt = Domain.Slots.CurrentReceipt),
				// 10 BYN to give back: 50 000 BYR (5 BYN), then 2 BYN is too little and 5 BYN closes it
				Ui.On<EnterTwoCurrencyPaymentForm>("2000\r{Down}5000000\r50000\r{Up}2\r"),
				Ui.On<MessageForm>(f => { refused = f.Controls[0].Text; Ui.Type("\r"); }),
				Ui.On<EnterTwoCurrencyPaymentForm>("\b5\r"),
				Ui.On<PaymentForm>(f => { })));
			// After the refusal, Backspace replaces 2 with 5, which completes the 10 of change and
			// closes the receipt.
			Assert.Equal("Введенная сумма меньше требуемой к оплате!", refused);
			Assert.False(receipt.IsOpen);
		}

		[Fact]
		public void AReceiptThePrinterCouldNotPrintAsksAndCancellingLeavesItOpenUnpaid()
		{
			string question = null;
			Receipt receipt = null;
			string output = Domain.Printer.OutputFile;
			// A directory at the output file's path makes the print fail and brings up the
			// question. Deleting it in the later step lets Enter print again.
			Directory.CreateDirectory(output);
			try
			{
				Ui.Sta(() => Ui.Run(Login, Sale, Sell("1001"),
					Pay("\r", f => receipt = Domain.Slots.CurrentReceipt),
					Ui.On<ReceiptPaymentQuestionForm>(f => { question = Label(f, "textLabel"); Ui.Type("\u001b"); }),
					Ui.On<PaymentForm>(f => { Directory.Delete(output); Ui.Type("\r"); }),
					Ui.On<PaymentForm>(f => { })));
			}
			finally
			{
				// Removes the directory even if a step throws, so later tests can write the output
				// file.
				if (Directory.Exists(output))
					Directory.Delete(output);
			}
			Assert.StartsWith("Чек не напечатан: ", question);
			Assert.False(receipt.IsOpen);
			Assert.Equal("Cash=4500", Payments(Domain.Journal.Documents("Sell").Single()));
		}

		[Fact]
		public void DiscountCardShowsTheClientsAccountsAndPaysWithBonusesAndTheRestOnCredit()
		{
			// The card is typed as a swipe framed by ';' and '?', and F8 shows its accounts. The
			// sum is then split: 50 in bonuses, and the rest on credit with the buyer's name and
			// document entered on the extended parameters form.
			Ui.Sta(() => Ui.Run(Login, Sale, Sell("1001", "2001"),
				Pay(";2000001?{F8}"),
				Ui.On<AccountsInfoForm>("{F2}\r"),
				Ui.On<PaymentForm>("{Down}{Down}{Down}50\r{Up}\r"),
				Ui.On<ReceiptSalesExtParamsForm>("Ivanov{Down}{Down}4500 123456\r"),
				Ui.On<PaymentForm>(f => { })));
			Assert.Contains("СЧЕТА КЛИЕНТА", Printed);
			Assert.Contains("Бонусный счёт                     150.00\nДепозит                          2500.00\nИТОГО                            2650.00", Printed);
			XmlElement document = Domain.Journal.Documents("Sell").Single();
			Assert.Equal("2000001", document.GetAttribute("card"));
			Assert.Equal("Bonus=5000 Credit=5000", Payments(document));
			Assert.Contains("   Покупатель (ФИО): Ivanov\n", Printed);
			Assert.Contains("   Серия и номер документа: 4500 123456", Printed);
			// The client file now holds 100.00 of bonuses: the 150.00 shown on the accounts form
			// less the 50.00 paid.
			Assert.Equal(new Money(10000), new Client(CashProfile.GetUniqueInstance().LoadData("Clients.xml").FirstChild as XmlElement).ClientBonusSumma);
		}

		[Fact]
		public void WarrantyCouponAndAnElectronicReceiptWhereTheProfileEnablesThem()
		{
			string printed = null;
			Ui.Sta(() => Ui.Run(Login, Sale, Sell("2003"),
				Pay("{F7}{F9}"),
				Ui.On<PaymentForm>(f => { printed = Printed; Ui.Type("\r"); }),
				// printed by itself once the receipt is printed where the profile says so
				Ui.On<PaymentForm>(f => { Param("AutoPrintWarrantyTalon", "true"); Ui.Type("\u001b"); }),
				Sell("2003"),
				Pay("\r"),
				Ui.On<PaymentForm>(f => { })));
			// Numbers run on across all documents: talon 1, the electronic receipt 2, receipt 3
			// and its automatic talon 4.
			Assert.Contains("ГАРАНТИЙНЫЙ ТАЛОН  N 1", printed);
			Assert.Contains("Чайник электрический, 1 шт\n   гарантия 12 мес., до " + DateTime.Today.AddMonths(12).ToString("dd.MM.yyyy"), printed);
			Assert.Contains("КАССОВЫЙ ЧЕК. ПРИХОД (ЭЛЕКТРОННЫЙ)  N 2", Printed);
			Assert.Contains("КАССОВЫЙ ЧЕК. ПРИХОД  N 3", Printed);
			Assert.Contains("ГАРАНТИЙНЫЙ ТАЛОН  N 4", Printed);
			Assert.Contains("Чек N 3", Printed);
		}

		[Fact]
		public void CancellingThePaymentOrTheReceiptCancelsTheCardPaymentOnTheTerminal()
		{
			Receipt receipt = null;
			bool paymentMode = true;
			// A 1000 card payment is undone by choice 1, which goes back to the sale screen out of
			// payment mode. A 500 payment is then undone by choice 2; each undo prints its own
			// cancel slip.
			Ui.Sta(() => Ui.Run(Login, Sale, Sell("2003"),
				Pay("{Down}1000\r", f => receipt = Domain.Slots.CurrentReceipt),
				Ui.On<ChoiceBankTerminalForm>("\r"),
				Ui.On<PaymentForm>("\u001b"),
				Ui.On<CancelReceiptForm>("1"),
				Ui.On<ReceiptBodyForm>(f => { paymentMode = receipt.IsPaymentMode; Ui.Type("{F12}"); }),
				Pay("500\r"),
				Ui.On<ChoiceBankTerminalForm>("\r"),
				Ui.On<PaymentForm>("\u001b"),
				Ui.On<CancelReceiptForm>("2"),
				Ui.On<ReceiptBodyForm>(f => { })));
			Assert.Empty(receipt.Payments);
			Assert.False(paymentMode);
			Assert.Contains("Отмена операции 100001\nСумма: 1000.00", Printed);
			Assert.Contains("Отмена операции 100003\nСумма: 500.00", Printed);
			// Each log line holds the sum in hundredths, the new cancel operation and the
			// operation cancelled; for example, 100000, 100002 cancelling 100001.
			string terminal = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bankterminal-1.txt"));
			Assert.Contains(";100000;Отмена;100002;100001", terminal);
			Assert.Contains(";50000;Отмена;100004;100003", terminal);
		}

		[Fact]
		public void ChangeIsGivenOnlyInCashAndBonusesOnlyAsFarAsTheCardHas()
		{
			string card = null, bonus = null;
			// A card payment over the 45.00 due is refused because change is given in cash only;
			// card 2000002's bonuses are then refused for 10.
			Ui.Sta(() => Ui.Run(Login, Sale, Sell("1001"),
				Pay("{Down}100\r"),
				Ui.On<MessageForm>(f => { card = f.Controls[0].Text; Ui.Type("\r"); }),
				Ui.On<PaymentForm>(";2000002?{Down}{Down}10\r"),
				Ui.On<MessageForm>(f => { bonus = f.Controls[0].Text; Ui.Type("\r"); }),
				Ui.On<PaymentForm>(f => { })));
			Assert.Equal("Безналичная оплата больше остатка к оплате: сдача выдаётся только наличными", card);
			Assert.Equal("Бонусов карты не хватает на эту сумму", bonus);
			// Both refusals leave the receipt unpaid, so nothing is journaled.
			Assert.Empty(Domain.Journal.Documents(null));
		}

		[Fact]
		public void BonusesPaidOnTheReceiptAreNoLongerOnTheCard()
		{
			string refused = null;
			// Card 2000001 holds 150.00 in bonuses, as the accounts test prints. Paying all 150
			// leaves none, so the next 100 is refused and only the one bonus payment remains.
			Ui.Sta(() => Ui.Run(Login, Sale, Sell("1018"),
				Pay(";2000001?{Down}{Down}{Down}150\r"),
				Ui.On<PaymentForm>("100\r"),
				Ui.On<MessageForm>(f => { refused = f.Controls[0].Text; Ui.Type("\r"); }),
				Ui.On<PaymentForm>(f => { })));
			Assert.Equal("Бонусов карты не хватает на эту сумму", refused);
			Assert.Equal("Bonus 150.00", string.Join(" ", Domain.Slots.CurrentReceipt.Payments.Select(p => p.PaymentType + " " + p.Sum)));
		}
	}
}
