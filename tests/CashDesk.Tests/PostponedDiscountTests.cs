/*
 * Drives the sale screen by keystrokes to check postponed receipts, manual discounts, online
 * articles with their parameters, and receipts taken from an external system. Each test starts
 * from a reset state, logs in and opens the sale with F2. It then plays its form steps in order
 * and asserts on the current receipt, the printer output file and the journal. Rows renders the
 * receipt's live items as one string, so a single compare covers names, counts and discounts.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

using QuaneRen.Devices;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals;
using Xunit;

using static CashDesk.Tests.Ui;

namespace CashDesk.Tests
{
	/// <summary>
	/// Postponed receipts, manual discounts, online articles, external receipt systems: from login and F2
	/// </summary>
	public class PostponedDiscountTests
	{
		/// <summary>
		/// Read anew on each use from the current slot, so after Prior or Next it is the receipt
		/// now shown.
		/// </summary>
		private static Receipt Receipt { get { return Domain.Slots.CurrentReceipt; } }
		private static readonly Ui.Step Sale = Ui.On<MainForm>("{F2}");

		public PostponedDiscountTests()
		{
			// xUnit builds a new instance for every test, so this reset runs before each one.
			Ui.Fresh();
		}

		private static string Rows()
		{
			// Cancelled items are left out, and the discount part appears only when a manual
			// discount is set, e.g. "Хлеб белый 1 -6.00".
			return string.Join("; ", Receipt.ReceiptItemsWithoutCancel.Select(i => i.ArticleName + " " + i.Count + (i.ManualDiscount == null ? "" : " -" + i.TotalDiscountSum)));
		}

		[Fact]
		public void PostponedReceiptComesBackByItsBarcodeAndIsPutBackByCancel()
		{
			string slot1 = null, loaded = null, scanned = null;
			// Bread and sour cream are postponed with F8 and soap goes on a new receipt. Shift+F8
			// then lists the postponed receipts, and the typed barcode plus Enter loads the first
			// one. After it is put back, the same barcode arrives as a scanner event instead of
			// keys.
			Ui.Sta(() => Ui.Run(Login, Sale,
				Ui.On<ReceiptBodyForm>("1001\r1007\r{F8}2001\r{Next}{F8, Shift}"),
				Ui.On<ChoosePostponedReceiptForm>("99010001"),
				Ui.On<ChoosePostponedReceiptForm>("\r"),
				Ui.On<ReceiptBodyForm>(f => { loaded = Rows(); Ui.Type("{F8, Control}{F8, Shift}"); }),
				Ui.On<ChoosePostponedReceiptForm>(f => f.ArticleMessage(new DeviceManager.StringMessageEventArgs("99010001", false, new CashProfile.Device(DeviceType.Scanner, "", ""), null))),
				Ui.On<ReceiptBodyForm>(f => { scanned = Rows(); Ui.Type("{Prior}"); }),
				Ui.On<ReceiptBodyForm>(f => slot1 = Rows())));
			Assert.Equal("Хлеб белый 1; Сметана 20% 300 г 1", loaded);
			// Loading by a scanner event must give the same rows as loading by a typed barcode.
			Assert.Equal(loaded, scanned);
			// Prior returns to the first slot, which still holds only the soap receipt.
			Assert.Equal("Мыло хозяйственное 1", slot1);
			// The barcode that finds the postponed receipt is in the printer output.
			Assert.Contains("Штрихкод: 99010001", File.ReadAllText(Domain.Printer.OutputFile));
		}

		[Fact]
		public void ManualDiscountsChangeTheSumsAndArePrinted()
		{
			// The percent discount of 10 goes on the sour cream (10% of 119.00 = 11.90). Up then
			// moves to the bread for a sum discount of 30.00. Total: 45.00 + 119.00 - 30.00 -
			// 11.90 = 122.10.
			Ui.Sta(() => Ui.Run(Login, Sale,
				Ui.On<ReceiptBodyForm>("1001\r1007\r{F11}"),
				Ui.On<ManualDiscoutForm>("{Down}\r"),
				Ui.On<ManualDiscountInputForm>("10\r"),
				Ui.On<ReceiptBodyForm>("{Up}{F11}"),
				Ui.On<ManualDiscoutForm>("\r"),
				Ui.On<ManualDiscountInputForm>("30\r"),
				Ui.On<ReceiptBodyForm>("{F12}"),
				Ui.On<PaymentForm>(f => SaleTests.Later(f, () => Receipt.IsPaymentMode, "\r", () => SaleTests.Later(f, () => Receipt.IsPrinted, "\u001b", null))),
				Ui.On<ReceiptBodyForm>(f => { })));
			string printed = File.ReadAllText(Domain.Printer.OutputFile);
			Assert.Contains("   Скидка суммой (до 50 руб.)     -30.00", printed);
			Assert.Contains("   Скидка процентом (до 10%)      -11.90", printed);
			Assert.Contains("ИТОГ                              122.10", printed);
			// The journal keeps sums in kopecks, so 122.10 is 12210.
			Assert.Equal("12210", Domain.Journal.Documents("Sell").Single().GetAttribute("sum"));
		}

		[Fact]
		public void AValuePastTheLimitIsRefused()
		{
			Ui.Sta(() => Ui.Run(Login, Sale,
				Ui.On<ReceiptBodyForm>("1001\r{F11}"),
				Ui.On<ManualDiscoutForm>("\r"),
				// at most 45.00: the item's cost is below the discount's 50.00
				Ui.On<ManualDiscountInputForm>("60\r"),
				Ui.On<ReceiptBodyForm>("1007\r{F11}"),
				Ui.On<ManualDiscoutForm>("{Down}\r"),
				Ui.On<ManualDiscountInputForm>("15\r"),
				Ui.On<ReceiptBodyForm>(f => { })));
			// As the expected rows show, only the first digit is kept in each case. 60 would pass
			// 45.00 and leaves 6.00; 15 would pass 10% and leaves 1%, which of 119.00 is 1.19.
			Assert.Equal("Хлеб белый 1 -6.00; Сметана 20% 300 г 1 -1.19", Rows());
		}

		[Fact]
		public void APriceLevelIsGivenAndCancelLeavesTheReceiptAsItWas()
		{
			string given = null;
			// The third discount type offers levels instead of a number, and Down picks one: 11.90
			// off, leaving 107.10. Esc on the input form and then Esc on the type list must each
			// leave that as it is.
			Ui.Sta(() => Ui.Run(Login, Sale,
				Ui.On<ReceiptBodyForm>("1007\r{F11}"),
				Ui.On<ManualDiscoutForm>("{Down}{Down}\r"),
				Ui.On<ManualDiscountInputForm>("{Down}\r"),
				Ui.On<ReceiptBodyForm>(f => { given = Rows() + " = " + Receipt.ReceiptSum; Ui.Type("{F11}"); }),
				Ui.On<ManualDiscoutForm>("\r"),
				Ui.On<ManualDiscountInputForm>("20\u001b"),
				Ui.On<ReceiptBodyForm>("{F11}"),
				Ui.On<ManualDiscoutForm>("\u001b"),
				Ui.On<ReceiptBodyForm>(f => { })));
			Assert.Equal("Сметана 20% 300 г 1 -11.90 = 107.10", given);
			// Rows and sum must be the same after the two cancelled attempts.
			Assert.Equal(given, Rows() + " = " + Receipt.ReceiptSum);
		}

		[Fact]
		public void AnOnlineArticleAsksItsParametersAndEscDropsIt()
		{
			// The date is typed as 20122026 and the type is moved by Down and Right. Five
			// backspaces clear the count field before 3, and the last field takes the phone. The
			// second scan of 3001 is dropped by Esc.
			Ui.Sta(() => Ui.Run(Login, Sale,
				Ui.On<ReceiptBodyForm>("3001\r"),
				Ui.On<OnlineArtExtParamsForm>("20122026{Down}{Right}{Down}\b\b\b\b\b3{Down}9001234567\r"),
				Ui.On<ReceiptBodyForm>("3001\r"),
				Ui.On<OnlineArtExtParamsForm>("\u001b"),
				Ui.On<ReceiptBodyForm>(f => { })));
			Receipt.ReceiptItem item = Receipt.ReceiptItemsWithoutCancel.Single();
			Assert.Equal("Электронный билет в музей", item.ArticleName);
			// The first parameter stays empty. The others keep their own types: a DateTime, a
			// string, a decimal count and the phone as a string.
			Assert.Equal(new object[] { "", new DateTime(2026, 12, 20), "Студенческий", 3m, "9001234567" }, item.OnlineParameters.Select(p => p.Value));
			// The phone also reaches the printer's display on its phone line.
			Assert.Equal("9001234567", Domain.Printer.DisplayLines[QuaneRen.Devices.Printers.DisplayLineType.PhoneLine]);
		}

		[Fact]
		public void AnExternalReceiptIsChosenAndAskedForUntilItsParametersAreValid()
		{
			string refused = null;
			// Shift+F11 asks for raised permissions, given by the card string, and Down picks the
			// second external system. The first pair of values is refused; after erasing four
			// digits and typing 1234, the found receipt fills the sale.
			Ui.Sta(() => Ui.Run(Login, Sale,
				Ui.On<ReceiptBodyForm>("{F11, Shift}"),
				Ui.On<RisePermissionsForm>(";9999?"),
				Ui.On<ChoiceItemForm>("{Down}\r"),
				Ui.On<ExtReceiptSystemParamsForm>("7001{Down}1111\r"),
				Ui.On<MessageForm>(f => { refused = f.Controls[0].Text; Ui.Type("\r"); }),
				Ui.On<ExtReceiptSystemParamsForm>("{Down}\b\b\b\b1234\r"),
				Ui.On<ReceiptBodyForm>(f => { })));
			Assert.Equal("Служба доставки: чек с такими параметрами не найден", refused);
			// The found receipt's articles are added to the sale with their counts.
			Assert.Equal("Зубная паста 2; Стиральный порошок 3 кг 1", Rows());
		}
	}
}
