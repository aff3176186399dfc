/*
 * Drives the cash desk through its forms with scripted keystrokes, then checks the journal, the
 * printed text, the drawer sum and printer counters for annulment of a sale receipt and for
 * advance receipts. Each test builds one step sequence: helpers return single steps or step
 * arrays, and Steps flattens them in order for Ui.Run. Message steps record every message box into
 * the shared message field, so the end of a test can assert the whole sequence of refusals at
 * once.
 */
using System;
using System.Linq;
using System.Xml;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using Xunit;

using static CashDesk.Tests.Ui;

namespace CashDesk.Tests
{
	/// <summary>
	/// Аннулирование чека и авансовые чеки
	/// </summary>
	public class NulabelAvansTests : PaymentScreens
	{
		/// <summary>
		/// Each text is appended with a trailing "|"; the field starts null, and C# concatenation
		/// treats null as empty, so two messages give "A|B|".
		/// </summary>
		private string message;

		/// <summary>
		/// Продать и оплатить наличными чек (keys - товары на экране продажи), выйти из оплаты
		/// </summary>
		private static Ui.Step[] SellCash(string keys)
		{
			// F12 after the keys leads to payment, where Enter pays and Escape leaves the payment
			// screen.
			return new[] { Ui.On<ReceiptBodyForm>(keys + "{F12}"), Pay("\r\u001b") };
		}

		private Ui.Step Message()
		{
			return Ui.On<MessageForm>(f => { message += f.Controls[0].Text + "|"; Ui.Type("\r"); });
		}

		private static Ui.Step[] LeaveSale()
		{
			return new[] { Ui.On<ReceiptBodyForm>("\u001b"), Ui.On<CancelReceiptForm>("3") };
		}

		private static Ui.Step[] Steps(params object[] steps)
		{
			// Each argument must be a Step or a Step[]; arrays are spliced in place and anything
			// else fails the cast, so Steps(Login, SellCash("1001\r")) yields Login's steps
			// followed by the two sale steps.
			return steps.SelectMany(s => s as Ui.Step[] ?? new[] { (Ui.Step)s }).ToArray();
		}

		private static XmlElement LastDocument()
		{
			return Domain.Journal.Documents(null).Last();
		}

		[Fact]
		public void TheLastReceiptIsAnnulledWithAReasonPrintedJournaledAndTakenFromTheDrawer()
		{
			// Two items are sold for cash; then F8 opens the annulment search, and F2 the reason
			// list, where Right and Enter choose a reason before Enter accepts the offered number.
			Ui.Sta(() => Ui.Run(Steps(Login, Sale,
				SellCash("1001\r2001\r"), LeaveSale(),
				Ui.On<MainForm>("{F8}"),
				Ui.On<FindNulabelReceiptForm>("{F2}"),
				Ui.On<ReceiptSalesExtParamsForm>("{Right}\r"),
				// the number of the last receipt is offered
				Ui.On<FindNulabelReceiptForm>("\r"),
				Ui.On<NulabelBodyForm>("\r"),
				Pay("\r\u001b"),
				Ui.On<MainForm>(f => { }))));
			XmlElement nulabel = LastDocument();
			Assert.Equal("Nulabel 1 10000 Ошибка кассира при вводе товара", string.Join(" ", nulabel.GetAttribute("kind"),
				nulabel.GetAttribute("receipt"), nulabel.GetAttribute("sum"), nulabel.GetAttribute("reason")));
			Assert.Contains("ЧЕК АННУЛИРОВАНИЯ  N 2", Printed);
			Assert.Contains("Аннулирован чек N 1", Printed);
			// The drawer is back at zero because the annulment pays out the 10000 kopecks the sale
			// took in, the same amount the Nulabel.Cash counter must show.
			Assert.Equal(new Money(0), Domain.SumInCashBox);
			Assert.Equal(10000m, Domain.Printer.GetCounter("Nulabel.Cash"));
		}

		[Fact]
		public void AnItemsDiscountIsAnnulledWithItSoTheAnnulmentTakesWhatWasPaid()
		{
			Ui.Sta(() => Ui.Run(Steps(Login, Sale,
				Ui.On<ReceiptBodyForm>("1001\r1007\r{F11}"),
				Ui.On<ManualDiscoutForm>("\r"),
				Ui.On<ManualDiscountInputForm>("30\r"),
				SellCash(""), LeaveSale(),
				Ui.On<MainForm>("{F8}"),
				Ui.On<FindNulabelReceiptForm>("\r"),
				Ui.On<NulabelBodyForm>("\r"),
				Pay("\r\u001b"),
				Ui.On<MainForm>(f => { }))));
			// FindNulabel turns each item's difference between price times count and its journaled
			// sum into a manual discount, so the annulment total equals what was paid; Single also
			// checks that only one sale was journaled.
			Assert.Equal("13400 13400", Domain.Journal.Documents("Sell").Single().GetAttribute("sum") + " " + LastDocument().GetAttribute("sum"));
			Assert.Equal(new Money(0), Domain.SumInCashBox);
		}

		[Fact]
		public void AnEmptyNumberOrOneThatIsNotTheLastIsRefused()
		{
			Ui.Sta(() => Ui.Run(Steps(Login, Sale,
				SellCash("1001\r"), SellCash("2001\r"), LeaveSale(),
				Ui.On<MainForm>("{F8}"),
				Ui.On<FindNulabelReceiptForm>("\b\r"), Message(),
				Ui.On<FindNulabelReceiptForm>("1\r"), Message(),
				Ui.On<FindNulabelReceiptForm>("\u001b"),
				Ui.On<MainForm>(f => { }))));
			Assert.Equal("Введите номер чека|Разрешено аннулирование только последнего чека!|", message);
			Assert.Empty(Domain.Journal.Documents("Nulabel"));
		}

		[Fact]
		public void AnAnnulledOrUnknownReceiptIsNotFound()
		{
			// Turning the only-last check off lets receipt 1 be annulled; finally restores it even
			// when the run fails, so later tests see the check on.
			Param("NullingCheckOnlyLast", "false");
			try
			{
				// Receipt 1 is annulled and then asked for again, which FindNulabel refuses
				// because a Nulabel document already names it; 7 then replaces the 1, no sale of
				// the current shift carries it, so FindNulabel returns false and the not-found
				// message follows.
				Ui.Sta(() => Ui.Run(Steps(Login, Sale,
					SellCash("1001\r"), SellCash("2001\r"), LeaveSale(),
					Ui.On<MainForm>("{F8}"),
					Ui.On<FindNulabelReceiptForm>("1\r"),
					Ui.On<NulabelBodyForm>("\r"),
					Pay("\r\u001b"),
					Ui.On<MainForm>("{F8}"),
					Ui.On<FindNulabelReceiptForm>("1\r"), Message(),
					Ui.On<FindNulabelReceiptForm>("\b7\r"), Message(),
					Ui.On<FindNulabelReceiptForm>("\u001b"),
					Ui.On<MainForm>(f => { }))));
			}
			finally
			{
				Param("NullingCheckOnlyLast", "true");
			}
			Assert.Equal("Чек N 1 уже аннулирован|Чек продажи с таким номером в текущей смене не найден|", message);
			Assert.Equal(new Money(5500), Domain.SumInCashBox);
		}

		[Fact]
		public void AnAdvanceReceiptIsPrintedWithABarcodeFoundByItAndItsGoodsGivenOut()
		{
			string barcode = null, caption = null;
			// The advance is found by the barcode attribute of the newest journal document, read
			// at the moment the lookup form appears.
			Ui.Sta(() => Ui.Run(Steps(Login, Sale,
				// the caption follows the advance mode at once
				Ui.On<ReceiptBodyForm>(f => { Ui.Type("{F6}"); caption = Text(f, "captionLabel"); }),
				SellCash("4600000000024\r1001\r"), LeaveSale(),
				Ui.On<MainForm>("{F9}"),
				Ui.On<AvansNumberEnterForm>(f => Ui.Type((barcode = LastDocument().GetAttribute("barcode")) + "\r")),
				// milk: one of one, then nothing selected is refused
				Ui.On<AvansReceiptBodyForm>("{F4}"),
				Ui.On<QuantityKeyboardForm>("1\r"),
				Ui.On<AvansReceiptBodyForm>("{F3}\r"),
				Ui.On<AvansAcceptForm>("\r"), Message(),
				Ui.On<AvansReceiptBodyForm>("{F4}"),
				Ui.On<QuantityKeyboardForm>("1\r"),
				Ui.On<AvansReceiptBodyForm>("\r"),
				Ui.On<AvansAcceptForm>("\r"),
				Ui.On<MainForm>("{F9}"),
				Ui.On<AvansNumberEnterForm>(f => Ui.Type(barcode + "\r")),
				Ui.On<AvansReceiptBodyForm>("{F5}\u001b"),
				Ui.On<MainForm>(f => { }))));
			XmlElement avans = Domain.Journal.Documents("Avans").Single();
			Assert.Equal("Чек продажи (аванс)", caption);
			Assert.Matches("^01010001000001$", barcode);
			Assert.Contains("КАССОВЫЙ ЧЕК. АВАНС  N 1", Printed);
			Assert.Contains("Штрихкод аванса: " + barcode, Printed);
			// Only given-out items carry an out attribute, so "1 -" means one unit of the first
			// item was given and none of the second.
			Assert.Equal("1 -", string.Join(" ", avans.SelectNodes("item").Cast<XmlElement>().Select(i => i.HasAttribute("out") ? i.GetAttribute("out") : "-")));
			Assert.Equal("Не выбраны товары для выдачи|", message);
			Assert.Contains("ЗАЧЕТ АВАНСА  N 2", Printed);
			Assert.Contains("ЗАЧТЕНО АВАНСОМ                    89.00", Printed);
			Assert.Contains("Молоко 1 л\n   выдано 1, осталось 0 шт", Printed);
			Assert.Contains("Хлеб белый\n   выдано 0, осталось 1 шт", Printed);
			Assert.Equal(new Money(13400), Domain.SumInCashBox);
			Assert.Null(Domain.Market.AvansReceipt);
		}

		[Fact]
		public void AWrongAdvanceBarcodeIsRefused()
		{
			// A number no advance carries is refused with a message that repeats it.
			Ui.Sta(() => Ui.Run(Login,
				Ui.On<MainForm>("{F9}"),
				Ui.On<AvansNumberEnterForm>("123\r"), Message(),
				Ui.On<AvansNumberEnterForm>("\u001b"),
				Ui.On<MainForm>(f => { })));
			Assert.Equal("Авансовый чек со штрихкодом 123 не найден|", message);
		}
	}
}
