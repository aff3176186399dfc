using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.Globals.CashDesk;
using Xunit;

namespace CashDesk.Tests
{
	/// <summary>
	/// Аннулирование чека и авансовые чеки (issue 7): каждый тест начинает с пустыми журналом и принтером
	/// </summary>
	public class NulabelAvansTests : IDisposable
	{
		private static CashDeskDomainService Domain { get { return CashDeskDomainService.GetUniqueInstance(); } }
		private static readonly Ui.Step Login = Ui.On<CashierLoginForm>("1111\r");
		private string message;

		public NulabelAvansTests()
		{
			Dispose();
			foreach (string file in new[] { "journal.xml", "printer.txt", "printer-state.xml" })
				File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file));
		}

		public void Dispose()
		{
			foreach (Type type in new[] { typeof(CashDeskDomainService), typeof(DeviceManager) })
				type.GetField("uniqueInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			OnlyLast(true);
		}

		private static void OnlyLast(bool value)
		{
			typeof(CashProfile.CashParameters).GetMethod("Add", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(Ui.Profile.Parameters, new object[] { CashPvg.NullingCheckOnlyLast.ToString(), value.ToString() });
		}

		/// <summary>
		/// Продать и оплатить наличными чек с товарами codes на экране продажи (keys - до товаров)
		/// </summary>
		private static Ui.Step[] Sell(string keys)
		{
			return new[] { Ui.On<ReceiptBodyForm>(keys + "{F12}"), Pay() };
		}

		/// <summary>
		/// Оплатить чек, когда экран оплаты готов, и выйти из него, когда чек в журнале
		/// </summary>
		private static Ui.Step Pay()
		{
			return Ui.On<PaymentForm>(f =>
			{
				int documents = Domain.Journal.Documents(null).Count;
				Poll(() => f.Controls.Find("receiptSumLabel", true)[0].Text != "", () =>
				{
					Ui.Type("\r");
					Poll(() => Domain.Journal.Documents(null).Count > documents, () => Ui.Type("\u001b"));
				});
			});
		}

		private static void Poll(Func<bool> ready, Action action)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				if (!ready())
					return;
				timer.Stop();
				action();
			};
			timer.Start();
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
			return steps.SelectMany(s => s as Ui.Step[] ?? new[] { (Ui.Step)s }).ToArray();
		}

		[Fact]
		public void TheLastReceiptIsAnnulledWithAReasonPrintedJournaledAndTakenFromTheDrawer()
		{
			string printed = BankTerminalTests.Printed("printer.txt", () => Ui.Sta(() => Ui.Run(Steps(Login, Ui.On<MainForm>("{F2}"),
				Sell("1001\r2001\r"), LeaveSale(),
				Ui.On<MainForm>("{F8}"),
				Ui.On<FindNulabelReceiptForm>("{F2}"),
				Ui.On<ReceiptSalesExtParamsForm>("{Right}\r"),
				// the number of the last receipt is offered
				Ui.On<FindNulabelReceiptForm>("\r"),
				Ui.On<NulabelBodyForm>("\r"),
				Pay(),
				Ui.On<MainForm>(f => { })))));
			XmlElement nulabel = BankTerminalTests.LastDocument();
			Assert.Equal("Nulabel 1 10000 Ошибка кассира при вводе товара", string.Join(" ", nulabel.GetAttribute("kind"),
				nulabel.GetAttribute("receipt"), nulabel.GetAttribute("sum"), nulabel.GetAttribute("reason")));
			Assert.Contains("ЧЕК АННУЛИРОВАНИЯ  N 2", printed);
			Assert.Contains("Аннулирован чек N 1", printed);
			Assert.Equal(new Money(0), Domain.SumInCashBox);
			Assert.Equal(10000m, Domain.Printer.GetCounter("Nulabel.Cash"));
		}

		[Fact]
		public void AnEmptyNumberOrOneThatIsNotTheLastIsRefused()
		{
			Ui.Sta(() => Ui.Run(Steps(Login, Ui.On<MainForm>("{F2}"),
				Sell("1001\r"), Sell("2001\r"), LeaveSale(),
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
			OnlyLast(false);
			Ui.Sta(() => Ui.Run(Steps(Login, Ui.On<MainForm>("{F2}"),
				Sell("1001\r"), Sell("2001\r"), LeaveSale(),
				Ui.On<MainForm>("{F8}"),
				Ui.On<FindNulabelReceiptForm>("1\r"),
				Ui.On<NulabelBodyForm>("\r"),
				Pay(),
				Ui.On<MainForm>("{F8}"),
				Ui.On<FindNulabelReceiptForm>("1\r"), Message(),
				Ui.On<FindNulabelReceiptForm>("\b7\r"), Message(),
				Ui.On<FindNulabelReceiptForm>("\u001b"),
				Ui.On<MainForm>(f => { }))));
			Assert.Equal("Чек N 1 уже аннулирован|Чек продажи с таким номером в текущей смене не найден|", message);
			Assert.Equal(new Money(5500), Domain.SumInCashBox);
		}

		[Fact]
		public void AnAdvanceReceiptIsPrintedWithABarcodeFoundByItAndItsGoodsGivenOut()
		{
			string barcode = null;
			string printed = BankTerminalTests.Printed("printer.txt", () => Ui.Sta(() => Ui.Run(Steps(Login, Ui.On<MainForm>("{F2}"),
				Sell("{F11}4600000000024\r1001\r"), LeaveSale(),
				Ui.On<MainForm>("{F9}"),
				Ui.On<AvansNumberEnterForm>(f => Ui.Type((barcode = BankTerminalTests.LastDocument().GetAttribute("barcode")) + "\r")),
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
				Ui.On<MainForm>(f => { })))));
			XmlElement avans = Domain.Journal.Documents("Avans").Single();
			Assert.Matches("^01010001000001$", barcode);
			Assert.Contains("КАССОВЫЙ ЧЕК. АВАНС  N 1", printed);
			Assert.Contains("Штрихкод аванса: " + barcode, printed);
			Assert.Equal("1 -", string.Join(" ", avans.SelectNodes("item").Cast<XmlElement>().Select(i => i.HasAttribute("out") ? i.GetAttribute("out") : "-")));
			Assert.Equal("Не выбраны товары для выдачи|", message);
			Assert.Contains("ЗАЧЕТ АВАНСА  N 2", printed);
			Assert.Contains("ЗАЧТЕНО АВАНСОМ                    89.00", printed);
			Assert.Contains("Молоко 1 л\n   выдано 1, осталось 0 шт", printed.Replace("\r", ""));
			Assert.Contains("Хлеб белый\n   выдано 0, осталось 1 шт", printed.Replace("\r", ""));
			Assert.Equal(new Money(13400), Domain.SumInCashBox);
			Assert.Null(Domain.Market.AvansReceipt);
		}

		[Fact]
		public void AWrongAdvanceBarcodeIsRefused()
		{
			Ui.Sta(() => Ui.Run(Login,
				Ui.On<MainForm>("{F9}"),
				Ui.On<AvansNumberEnterForm>("123\r"), Message(),
				Ui.On<AvansNumberEnterForm>("\u001b"),
				Ui.On<MainForm>(f => { })));
			Assert.Equal("Авансовый чек со штрихкодом 123 не найден|", message);
		}
	}
}
