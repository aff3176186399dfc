/*
 * Checks refunds end to end. Each test sells and pays receipts through the sale screen and returns
 * to the main form. It then finds a sold receipt with F3, chooses what to return and pays the
 * refund. Sold builds the selling steps, and Pay with Later types keys only once the payment form
 * shows its sum and the journal has grown. Rows and Journaled turn the refund receipt and the
 * journal into strings and elements for the assertions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using Xunit;

using static CashDesk.Tests.Ui;

namespace CashDesk.Tests
{
	/// <summary>
	/// Refund: each test sells and pays receipts on the sale screen, then refunds from the main form (F3)
	/// </summary>
	public class RefundTests
	{
		/// <summary>
		/// Read on each use, so it is the refund receipt the domain holds at that moment.
		/// </summary>
		private static RefundReceipt Refund { get { return Domain.Market.RefundReceipt; } }
		private static readonly Ui.Step Find = Ui.On<MainForm>("{F3}");

		public RefundTests()
		{
			Ui.Fresh();
		}

		/// <summary>
		/// Login, one paid receipt per string of sale keys, back to the main form
		/// </summary>
		private static List<Ui.Step> Sold(params string[] receipts)
		{
			// The first steps log in and open the sale. Each string of keys then becomes one
			// receipt closed with F12 and paid, so "1001\r", "2001\r" gives receipts 1 and 2.
			List<Ui.Step> steps = new List<Ui.Step> { Login, Ui.On<MainForm>("{F2}") };
			foreach (string keys in receipts)
			{
				steps.Add(Ui.On<ReceiptBodyForm>(keys + "{F12}"));
				// Counts Sell documents so that Pay can tell when this receipt has been journaled.
				steps.Add(Ui.On<PaymentForm>(f => Pay(f, () => Domain.Journal.Documents("Sell").Count)));
			}
			// Esc leaves the empty sale, and option 3 of the cancel form brings back the main form
			// that Find expects.
			steps.Add(Ui.On<ReceiptBodyForm>("\u001b"));
			steps.Add(Ui.On<CancelReceiptForm>("3"));
			return steps;
		}

		/// <summary>
		/// Pay the shown sum once it is there, then Esc once the receipt is in the journal
		/// </summary>
		private static void Pay(Form form, Func<int> documents)
		{
			// Taken before paying, so the second wait ends only when a new document is added.
			int before = documents();
			// An empty sum label means the form has not shown the receipt yet. Enter pays it, and
			// Esc closes the form only after the document count rises.
			Later(form, () => form.Controls.Find("receiptSumLabel", true)[0].Text != "", "\r",
				() => Later(form, () => documents() > before, "\u001b", null));
		}

		private static Ui.Step PayRefund
		{
			// Same as paying a sale, but it waits on Refund documents.
			get { return Ui.On<PaymentForm>(f => Pay(f, () => Domain.Journal.Documents("Refund").Count)); }
		}

		private static void Run(IEnumerable<Ui.Step> sold, params Ui.Step[] steps)
		{
			// Sold steps come first, so every test starts from the main form with its receipts
			// paid.
			Ui.Sta(() => Ui.Run(sold.Concat(steps).ToArray()));
		}

		private static string Rows()
		{
			// Each item reads as name, chosen/sold count and price, with the refund total after
			// "=", e.g. "Хлеб белый 2/3 x 40.00; ... = 80.00".
			return string.Join("; ", Refund.RefundReceiptItems.Select(i => i.ArticleName + " " + i.SelectedCount + "/" + i.Count + " x " + i.Price))
				+ " = " + Refund.ReceiptSum;
		}

		private static string Message(Form form)
		{
			// Text of the message form's first control; Enter then closes the message.
			string text = form.Controls[0].Text;
			Ui.Type("\r");
			return text;
		}

		private static XmlElement Journaled(string kind)
		{
			// The newest document of that kind.
			return Domain.Journal.Documents(kind).Last();
		}

		[Fact]
		public void ReceiptSoldBeforeARestartIsFoundByNumberAndByDateAndAnUnknownOneIsRefused()
		{
			string unknown = null, byNumber = null, byDate = null;
			Run(Sold("1001\r2001\r"));
			// The receipt sold before Restart must still be found after it.
			Ui.Restart();
			// Number 9 matches no receipt and gives a message. Enter closes it so the search can
			// be retried with 1.
			Run(new[] { Login, Find },
				Ui.On<FindRefundReceiptForm>("9\r"),
				Ui.On<MessageForm>(f => unknown = Message(f)),
				// Down and Up select the number field again: the next digit replaces the number
				Ui.On<FindRefundReceiptForm>("{Down}{Up}1\r"),
				Ui.On<RefundBodyForm>(f => { byNumber = Rows(); Ui.Type("\u001b"); }),
				Ui.On<FindRefundReceiptForm>("\u001b"),
				Find,
				// number, cash desk, sales area empty; the date is typed
				Ui.On<FindRefundReceiptForm>("{Down}{Down}{Down}" + DateTime.Today.ToString("ddMMyyyy") + "\r"),
				Ui.On<RefundBodyForm>(f => byDate = Refund.OriginalNumber));
			Assert.Equal("Чек не найден", unknown);
			// Found by number with nothing chosen yet: each count reads 0 of the sold count and
			// the total is 0.00.
			Assert.Equal("Хлеб белый 0/1 x 45.00; Мыло хозяйственное 0/1 x 55.00 = 0.00", byNumber);
			// The date search opens receipt 1, the only one sold in this test.
			Assert.Equal("1", byDate);
		}

		[Fact]
		public void SeveralReceiptsOfTheDayAreChosenFromTheList()
		{
			string rows = null;
			// Enter with no field filled lists both receipts of the day, and Down picks the
			// second.
			Run(Sold("1001\r", "2001\r"), Find,
				Ui.On<FindRefundReceiptForm>("\r"),
				Ui.On<ChooseRefundForm>(f => { rows = string.Join(",", Domain.FoudRefundReceipts.Select(r => r.FiscalNumber + ":" + r.Summa)); Ui.Type("{Down}\r"); }),
				Ui.On<RefundBodyForm>(f => { }));
			// Fiscal number and sum of each found receipt, in list order.
			Assert.Equal("1:45.00,2:55.00", rows);
			Assert.Equal("2", Refund.OriginalNumber);
		}

		[Fact]
		public void AnArticleOrADateRangeNarrowsTheSearch()
		{
			bool yesterday = true, today = false;
			Run(Sold("1001\r", "2001\r"), Find,
				// the article field is the fifth
				Ui.On<FindRefundReceiptForm>("{Down}{Down}{Down}{Down}2001\r"),
				Ui.On<RefundBodyForm>(f =>
				{
					// Yesterday alone must find nothing. Widening the range to today in sales area
					// 1 must find both receipts.
					CashDeskDomainService.RefundReceiptFindData range = new CashDeskDomainService.RefundReceiptFindData();
					range.RangeDate1 = range.RangeDate2 = DateTime.Today.AddDays(-1);
					yesterday = Domain.FindRefund(range);
					range.RangeDate2 = DateTime.Today;
					range.SareaId = 1;
					today = Domain.FindRefund(range) && Domain.FoudRefundReceipts.Length == 2;
				}),
				Ui.On<ChooseRefundForm>(f => { }));
			// The article search opened only the receipt that has article 2001.
			Assert.Equal("Мыло хозяйственное 0/1 x 55.00 = 0.00", Rows());
			Assert.False(yesterday);
			Assert.True(today);
		}

		[Fact]
		public void AllItemsOrSomeWithASmallerCountAndAnotherPriceThenTheChoiceIsCleared()
		{
			string all = null, some = null, cleared = null;
			// Each {Add} raises the bread's count, so three loaves at 45.00 and the soap were
			// sold.
			Run(Sold("1001\r{Add}{Add}2001\r"), Find,
				Ui.On<FindRefundReceiptForm>("1\r"),
				Ui.On<RefundBodyForm>(f => { Ui.Type("{F2}"); all = Rows(); Ui.Type("{F3}{F4}"); }),
				Ui.On<QuantityKeyboardForm>("2\r"),
				Ui.On<RefundBodyForm>("{F5}"),
				Ui.On<MoneyKeyboardForm>("40\r"),
				Ui.On<RefundBodyForm>(f => { some = Rows(); Ui.Type("{F3}"); cleared = Rows(); }));
			Assert.Equal("Хлеб белый 3/3 x 45.00; Мыло хозяйственное 1/1 x 55.00 = 190.00", all);
			Assert.Equal("Хлеб белый 2/3 x 40.00; Мыло хозяйственное 0/1 x 55.00 = 80.00", some);
			// Clearing resets the counts but keeps the changed price.
			Assert.Equal("Хлеб белый 0/3 x 40.00; Мыло хозяйственное 0/1 x 55.00 = 0.00", cleared);
		}

		[Fact]
		public void PaidRefundIsPrintedJournaledWithTheSoldReceiptAndTakenFromTheDrawer()
		{
			decimal drawer = 0;
			// Two loaves and the soap make 145.00. All items are chosen, then Up moves to the
			// bread and its count is set to 1, so 45.00 + 55.00 = 100.00 is refunded.
			Run(Sold("1001\r{Add}2001\r"), Find,
				Ui.On<FindRefundReceiptForm>("1\r"),
				Ui.On<RefundBodyForm>("{F2}{Up}{F4}"),
				Ui.On<QuantityKeyboardForm>("1\r"),
				Ui.On<RefundBodyForm>("{F12}"),
				PayRefund,
				Ui.On<FindRefundReceiptForm>(f => drawer = Domain.SumInCashBox.DecimalAmount));
			XmlElement refund = Journaled("Refund");
			// The refund points to sold receipt 1, is document 2 itself, and has its sum in
			// kopecks.
			Assert.Equal("1 2 10000", refund.GetAttribute("receipt") + " " + refund.GetAttribute("number") + " " + refund.GetAttribute("sum"));
			Assert.Equal("Cash 10000", refund["payment"].GetAttribute("type") + " " + refund["payment"].GetAttribute("sum"));
			// The drawer held 14500 kopecks from the sale, and the refund takes 10000 out.
			Assert.Equal(14500m - 10000m, drawer);
			// Carriage returns are dropped so the expected lines can be joined by "\n". Only the
			// text from the last refund heading on is checked.
			string printed = File.ReadAllText(Domain.Printer.OutputFile).Replace("\r", "");
			printed = printed.Substring(printed.LastIndexOf("ВОЗВРАТ"));
			Assert.StartsWith("ВОЗВРАТ ПРИХОДА  N 2", printed);
			Assert.Contains("ИТОГ                              100.00\nНаличные                          100.00", printed);
		}

		[Fact]
		public void RefundReasonIsChosenAndRecorded()
		{
			Run(Sold("1001\r"), Find,
				Ui.On<FindRefundReceiptForm>("{F2}"),
				Ui.On<ReceiptSalesExtParamsForm>("{Right}{Right}\r"),
				Ui.On<FindRefundReceiptForm>("1\r"),
				Ui.On<RefundBodyForm>("{F2}{F12}"),
				PayRefund,
				Ui.On<FindRefundReceiptForm>(f => { }));
			// The chosen reason is stored as text on the refund document.
			Assert.Equal("Не подошёл размер, цвет или фасон", Journaled("Refund").GetAttribute("reason"));
		}

		[Fact]
		public void ASecondRefundOffersOnlyWhatTheFirstDidNotReturn()
		{
			string second = null;
			// Two of the three loaves are refunded first, so a second refund of receipt 1 offers
			// only the one left.
			Run(Sold("1001\r{Add}{Add}2001\r"), Find,
				Ui.On<FindRefundReceiptForm>("1\r"),
				Ui.On<RefundBodyForm>("{F4}"),
				Ui.On<QuantityKeyboardForm>("2\r"),
				Ui.On<RefundBodyForm>("{F12}"),
				PayRefund,
				Ui.On<FindRefundReceiptForm>("\r"),
				// more than the rest cannot be typed
				Ui.On<RefundBodyForm>("{F4}"),
				Ui.On<QuantityKeyboardForm>("5\r"),
				Ui.On<RefundBodyForm>(f => second = Rows()));
			// Typing 5 for the bread leaves its count at the single loaf left: 1/1 for 45.00.
			Assert.Equal("Хлеб белый 1/1 x 45.00; Мыло хозяйственное 0/1 x 55.00 = 45.00", second);
		}

		[Fact]
		public void AReceiptRefundedInFullIsNotOpenedAgainAndAnEmptyChoiceIsNotPaid()
		{
			string empty = null, again = null;
			Run(Sold("1001\r"), Find,
				Ui.On<FindRefundReceiptForm>("1\r"),
				Ui.On<RefundBodyForm>("{F12}"),
				Ui.On<MessageForm>(f => empty = Message(f)),
				Ui.On<RefundBodyForm>("{F2}{F12}"),
				PayRefund,
				Ui.On<FindRefundReceiptForm>("\r"),
				Ui.On<MessageForm>(f => again = Message(f)),
				Ui.On<FindRefundReceiptForm>(f => { }));
			Assert.Equal("Не выбраны позиции для возврата", empty);
			Assert.Equal("Чек N 1 уже возвращён полностью", again);
			// Only the full refund was journaled.
			Assert.Single(Domain.Journal.Documents("Refund"));
		}

		/// <summary>
		/// Holds each timer that Later started until its condition is met.
		/// </summary>
		private static readonly List<Timer> waiting = new List<Timer>();

		/// <summary>
		/// Type the keys once the screen is ready for them (outside the timer's tick), then go on
		/// </summary>
		private static void Later(Form form, Func<bool> ready, string keys, Action then)
		{
			// Checks the condition every 50 ms on the form's thread.
			Timer timer = new Timer { Interval = 50 };
			waiting.Add(timer);
			timer.Tick += delegate
			{
				if (!ready())
					return;
				timer.Stop();
				waiting.Remove(timer);
				// BeginInvoke puts the typing after the tick handler returns, then starts the next
				// wait, so chained Later calls act one after another.
				form.BeginInvoke((MethodInvoker)(() => { Ui.Type(keys); if (then != null) then(); }));
			};
			timer.Start();
		}
	}
}
