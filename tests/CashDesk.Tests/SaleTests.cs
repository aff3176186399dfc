/*
 * Tests that drive the cash desk's sale screen through its real forms. The constructor resets the
 * data files and singletons, and each test then runs the program on an STA thread with Ui.Sta and
 * Ui.Run. Ui.Run plays a queue of steps: log in, press F2 on the main form, then type keys on each
 * screen as it becomes the top visible form. Values read on the UI thread go into locals, and the
 * assertions run after the program has closed. The assertions read the domain singleton, which
 * stays in place until the next Fresh.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using Xunit;

using static CashDesk.Tests.Ui;

namespace CashDesk.Tests
{
	/// <summary>
	/// The sale screen: each test logs in, opens the sale screen with F2 and plays the cashier's keys.
	/// </summary>
	public class SaleTests
	{
		/// <summary>
		/// Reads the current slot's receipt anew on each use, so after a run it is the receipt the
		/// last screen left behind.
		/// </summary>
		private static Receipt Receipt { get { return Domain.Slots.CurrentReceipt; } }
		/// <summary>
		/// Waits for the main form and presses F2. The cancel test uses it again to reopen the sale
		/// screen after leaving it.
		/// </summary>
		private static readonly Ui.Step Sale = Ui.On<MainForm>("{F2}");

		public SaleTests()
		{
			// xUnit builds a new instance for each test, so every test starts from the shipped
			// data with no journal, printer or order files and with new singletons.
			Ui.Fresh();
		}

		private static string Row(Receipt.ReceiptItem item)
		{
			// A bread row reads "Хлеб белый 1 шт x 45.00 = 45.00". Cancelled rows stay in the list
			// and end with " cancelled".
			return item.ArticleName + " " + item.Count + " " + item.UnitName + " x " + item.Price + " = " + item.TotalCost + (item.IsCancel ? " cancelled" : "");
		}

		private static string Rows()
		{
			return string.Join("; ", Receipt.ReceiptItems.Select(Row));
		}

		[Fact]
		public void ScannedOrTypedCodeAddsTheCatalogueItemAndAnUnknownCodeIsRefused()
		{
			// Filled on the UI thread and read only after Ui.Sta has joined that thread.
			string refused = null;
			// The last, empty step waits for the sale screen to return after the message is
			// closed, so the run cannot end on the message form.
			Ui.Sta(() => Ui.Run(Login, Sale,
				Ui.On<ReceiptBodyForm>("4600000000017\r2001\r4600000000260\r777\r"),
				Ui.On<MessageForm>(f => { refused = f.Controls[0].Text; Ui.Type("\r"); }),
				Ui.On<ReceiptBodyForm>(f => { })));
			Assert.Equal("Хлеб белый 1 шт x 45.00 = 45.00; Мыло хозяйственное 1 шт x 55.00 = 55.00; Средство для посуды 500 мл 1 шт x 129.00 = 129.00", Rows());
			Assert.Equal("Товар с кодом 777 не найден", refused);
		}

		[Fact]
		public void PlusMinusAndRowKeysChangePiecesWhileWeightIsEnteredOnTheItemScreen()
		{
			string refused = null, count = null, sum = null;
			// The rows asserted below trace it this way: soap goes to 3, Up selects bread, which
			// goes to 2, then Down and Subtract bring soap back to 2. The apples get weight 2 on
			// their item screen, and a later Add on the weighed row is refused. The sum is 90 +
			// 110 + 258 = 458.
			Ui.Sta(() => Ui.Run(Login, Sale,
				Ui.On<ReceiptBodyForm>("1001\r2001\r{Add}{Add}{Up}{Add}{Down}{Subtract}1003\r"),
				Ui.On<ReceiptItemInfoForm>("2\r"),
				Ui.On<ReceiptBodyForm>("{Add}"),
				Ui.On<MessageForm>(f => { refused = f.Controls[0].Text; Ui.Type("\r"); }),
				Ui.On<ReceiptBodyForm>(f => { count = Text(f, "itemsCountLabel"); sum = Receipt.ReceiptSum.ToString(); })));
			Assert.Equal("Хлеб белый 2 шт x 45.00 = 90.00; Мыло хозяйственное 2 шт x 55.00 = 110.00; Яблоки 2.000 кг x 129.00 = 258.00", Rows());
			Assert.Equal("Вес товара вводится в карточке позиции", refused);
			Assert.Equal("5", count);
			Assert.Equal("458.00", sum);
		}

		[Fact]
		public void ItemScreenChangesTheCountAndAPackageNeedsTheRightToChangeIt()
		{
			// F2 opens the selected row's item screen and sets the count to 4. F3 picks the
			// package, and the permission screen must take a code before the change holds, giving
			// 4 packs × 510.00 = 2040.00.
			Ui.Sta(() => Ui.Run(Login, Sale,
				Ui.On<ReceiptBodyForm>("4600000000024\r{F2}"),
				Ui.On<ReceiptItemInfoForm>("4\r"),
				Ui.On<ReceiptBodyForm>("{F3}"),
				Ui.On<ReceiptItemPackForm>("\r"),
				Ui.On<RisePermissionsForm>(";9999?"),
				Ui.On<ReceiptBodyForm>(f => { })));
			Assert.Equal("Молоко 1 л 4 Упаковка 6 шт x 510.00 = 2040.00", Rows());
		}

		[Fact]
		public void AnArticleWithoutAPriceAsksForItAndIsDroppedWithoutOne()
		{
			// The first article has no price, so 35 is entered for it. Esc on the second price
			// prompt leaves that article off the receipt.
			Ui.Sta(() => Ui.Run(Login, Sale,
				Ui.On<ReceiptBodyForm>("1021\r"),
				Ui.On<EnterMoneyForm>("35\r"),
				Ui.On<ReceiptBodyForm>("2002\r"),
				Ui.On<EnterMoneyForm>("\u001b"),
				Ui.On<ReceiptBodyForm>(f => { })));
			Assert.Equal("Пирожок домашний 1 шт x 35.00 = 35.00", Rows());
		}

		[Fact]
		public void LeavingThePaymentOfAnEmptyReceiptGivesTheSaleScreenBack()
		{
			Ui.Sta(() => Ui.Run(Login, Sale,
				Ui.On<ReceiptBodyForm>("{F12}"),
				Ui.On<PaymentForm>("\u001b"),
				Ui.On<ReceiptBodyForm>("1001\r"),
				Ui.On<ReceiptBodyForm>(f => { })));
			Assert.Equal("Хлеб белый 1 шт x 45.00 = 45.00", Rows());
			Assert.False(Receipt.IsPaymentMode);
		}

		[Fact]
		public void CancelAnItemThenTheReceiptThenLeaveTheSaleScreen()
		{
			string afterItem = null, afterReceipt = null;
			// Holds the top button panel's minimum size before leaving the sale screen and after
			// reopening it.
			Size buttonsFirst = Size.Empty, buttonsAgain = Size.Empty;
			// Esc opens the cancel menu. Option 1 with Enter cancels the selected row (the soap,
			// last added), option 2 cancels the receipt and option 3 leaves for the main form.
			Ui.Sta(() => Ui.Run(Login, Sale,
				Ui.On<ReceiptBodyForm>(f => { buttonsFirst = TopButtons(f).MinimumSize; Ui.Type("1001\r2001\r\u001b"); }),
				Ui.On<CancelReceiptForm>("1"),
				Ui.On<CancelReceiptItemForm>("\r"),
				Ui.On<ReceiptBodyForm>(f => { afterItem = Rows() + " / " + Receipt.ReceiptSum; Ui.Type("\u001b"); }),
				Ui.On<CancelReceiptForm>("2"),
				Ui.On<ReceiptBodyForm>(f => { afterReceipt = Rows() + Receipt.IsOpen; Ui.Type("\u001b"); }),
				Ui.On<CancelReceiptForm>("3"),
				Sale,
				Ui.On<ReceiptBodyForm>(f => buttonsAgain = TopButtons(f).MinimumSize)));
			Assert.Equal("Хлеб белый 1 шт x 45.00 = 45.00; Мыло хозяйственное 1 шт x 55.00 = 55.00 cancelled / 45.00", afterItem);
			// The rows are empty by then, so only IsOpen shows.
			Assert.Equal("False", afterReceipt);
			// the sale screen comes back as wide as it was
			Assert.Equal(buttonsFirst, buttonsAgain);
		}

		[Fact]
		public void FindByNameThenChooseThePackageAndPickFromTheGroupTree()
		{
			// The search must list exactly two articles, and Enter takes the selected one. In the
			// tree, the first click opens the group and the second picks the article.
			Ui.Sta(() => Ui.Run(Login, Sale,
				Ui.On<ReceiptBodyForm>("{F4}"),
				Ui.On<FindArticleForm>("кефир\r"),
				Ui.On<ChooseArticleForm>(f => { Assert.Equal(2, ((Article[])((DataGrid)f.Controls.Find("ordersDataGrid", true)[0]).DataSource).Length); Ui.Type("\r"); }),
				Ui.On<ReceiptBodyForm>("{F5}"),
				Ui.On<ChooseFullArticleForm>(f => Click(f, "Хозтовары")),
				Ui.On<ChooseFullArticleForm>(f => { Click(f, "Мыло хозяйственное"); Ui.Type("\u001b"); }),
				Ui.On<ReceiptBodyForm>(f => { })));
			Assert.StartsWith("Кефир 1 л 1 ", Rows());
			Assert.EndsWith("; Мыло хозяйственное 1 шт x 55.00 = 55.00", Rows());
		}

		/// <summary>
		/// Holds each pending timer until its condition has been met.
		/// </summary>
		private static readonly System.Collections.Generic.List<Timer> waiting = new System.Collections.Generic.List<Timer>();

		/// <summary>
		/// Type the keys once the screen is ready for them (outside the timer's tick), then go on
		/// </summary>
		internal static void Later(Form form, Func<bool> ready, string keys, Action then)
		{
			// Polls the condition every 50 ms on the UI thread.
			Timer timer = new Timer { Interval = 50 };
			waiting.Add(timer);
			timer.Tick += delegate
			{
				if (!ready())
					return;
				timer.Stop();
				waiting.Remove(timer);
				// Posting the typing makes it run after the tick handler returns. Calling then
				// afterwards lets waits be chained.
				form.BeginInvoke((MethodInvoker)(() => { Ui.Type(keys); if (then != null) then(); }));
			};
			timer.Start();
		}

		private static Panel TopButtons(ReceiptBodyForm form)
		{
			// Reads a private field by reflection, so renaming that field makes this call throw.
			return (Panel)typeof(ReceiptBodyForm).GetField("topButtonPanel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		private static void Click(Form form, string text)
		{
			// Throws if there is no grpTree or no child with exactly this text.
			Control button = form.Controls.Find("grpTree", true)[0].Controls.Cast<Control>().First(c => c.Text == text);
			// Calls the protected OnMouseClick so the control reacts as to a left click at (5, 5).
			typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(button, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
		}

		[Fact]
		public void PageKeysGoThroughTheReceiptSlots()
		{
			// {Next} moves to the next slot: bread goes to slot 0, soap to slot 1, and from slot 2
			// the last {Next} wraps to slot 0, as the asserts show.
			Ui.Sta(() => Ui.Run(Login, Sale,
				Ui.On<ReceiptBodyForm>("1001\r{Next}2001\r{Next}{Next}"),
				Ui.On<ReceiptBodyForm>(f => { })));
			Assert.Equal(0, Domain.Slots.CurrentSlotNumber);
			Assert.Equal("Хлеб белый 1 шт x 45.00 = 45.00", Rows());
			Assert.Equal(new[] { true, true, false }, Domain.Slots.OpenReceiptsInfo);
		}

		[Fact]
		public void PaymentClosesTheReceiptAndItsCopyIsPrintedByItsNumber()
		{
			string refused = null, offered = null;
			// Payment fills its form after showing it, so Later waits for the sum before Enter and
			// for the print before Esc.
			Ui.Sta(() => Ui.Run(Login, Sale,
				Ui.On<ReceiptBodyForm>("1001\r1001\r{F12}"),
				// the sale screen shows the payment screen and fills it afterwards: pay cash once the sum is there,
				// then Esc for the next receipt once the receipt is printed
				Ui.On<PaymentForm>(f => Later(f, () => Text(f, "receiptSumLabel") != "", "\r", () => Later(f, () => Receipt.IsPrinted, "\u001b", null))),
				Ui.On<ReceiptBodyForm>("{F9}"),
				Ui.On<EnterNumberForm>(f => { offered = Text(f, "numberLabel"); Ui.Type("\r"); }),
				Ui.On<ReceiptBodyForm>("{F9}"),
				Ui.On<EnterNumberForm>("9\r"),
				Ui.On<MessageForm>(f => { refused = f.Controls[0].Text; Ui.Type("\r"); }),
				Ui.On<ReceiptBodyForm>(f => { })));
			// The first F9 offers 1 and Enter accepts it. In the second, the typed 9 follows the
			// offered 1, so receipt 19 is asked for and refused.
			Assert.Equal("1", offered);
			Assert.Equal("9000", Domain.Journal.Documents("Sell").Single().GetAttribute("sum"));
			// Removing \r lets the multi-line expectation use \n alone. The Substring makes sure
			// the item line is checked inside the copy.
			string printed = File.ReadAllText(Domain.Printer.OutputFile).Replace("\r", "");
			Assert.Contains("КОПИЯ ЧЕКА  N 2", printed);
			Assert.Contains("Продажа N 1 от", printed);
			Assert.Contains("Хлеб белый\n   1 x 45.00                     = 45.00", printed.Substring(printed.IndexOf("КОПИЯ")));
			Assert.Equal("Чек с номером 19 не найден", refused);
		}
	}
}
