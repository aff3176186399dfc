/*
 * Walks marked, coded and serial-numbered articles through the sale, cancel and refund screens
 * using typed and scanned input. It then checks the receipt items, the refund rows, the journal
 * and the printer output. Scan imitates the scanner on the shared DeviceManager before typing.
 * SellMarked and PaidAndOpenedForRefund return step arrays that are joined with Concat into one
 * Ui.Run sequence. Items reads the current receipt once the run has ended, and each test starts
 * from Ui.Fresh through the PaymentScreens constructor.
 */
using System;
using System.Linq;

using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using Xunit;

using static CashDesk.Tests.Ui;

namespace CashDesk.Tests
{
	/// <summary>
	/// Marked goods, serial numbers and the item's warranty talon: 2012 needs a marking code (СИ), 2014 a СИ or a УКЗ,
	/// 2015 a serial number and has a warranty
	/// </summary>
	public class MarkedGoodsTests : PaymentScreens
	{
		/// <summary>
		/// Si1 and Si2 differ only in their last character, so the cancel and refund tests can tell
		/// apart two pieces of the same article sold through SellMarked; Ukz is the other kind of
		/// code accepted for 2014.
		/// </summary>
		private const string Si1 = "010460000000034321AAA001", Si2 = "010460000000034321AAA002", Ukz = "RU-123456-ABC1234567";

		/// <summary>
		/// A code read by the scanner: a keyboard wedge sending its prefix ']', the code and Enter
		/// </summary>
		private static void Scan(string code)
		{
			// Reset on each call because one run scans several times; the ']' goes straight to the
			// device manager, while the code and Enter arrive as ordinary typed keys.
			DeviceManager.GetUniqueInstance().FastKeyCommited = false;
			DeviceManager.GetUniqueInstance().OnKeyPress(']');
			Ui.Type(code + "\r");
		}

		/// <summary>
		/// The marked article typed on the sale screen and its code scanned on the item screen: one piece
		/// </summary>
		private static Ui.Step[] SellMarked(string si)
		{
			// Two steps that are spliced into a longer run: 2012 with Enter opens the item screen,
			// and the scan there completes the one-piece line.
			return new[] { Ui.On<ReceiptBodyForm>("2012\r"), Ui.On<ReceiptItemInfoForm>(f => Scan(si)) };
		}

		/// <summary>
		/// The receipt paid in cash and the sale left, then the receipt opened on the refund screen
		/// </summary>
		private static Ui.Step[] PaidAndOpenedForRefund()
		{
			// Enter pays in cash and two Escapes leave payment and the sale. Choice 3 on the
			// cancel form gets back to the main form, where F3 opens the refund search and 1 with
			// Enter finds receipt 1, the first of the shift.
			return new[] { Pay("\r"), Ui.On<PaymentForm>("\u001b"), Ui.On<ReceiptBodyForm>("\u001b"), Ui.On<CancelReceiptForm>("3"),
				Ui.On<MainForm>("{F3}"), Ui.On<FindRefundReceiptForm>("1\r") };
		}

		private static Receipt.ReceiptItem[] Items
		{
			// Read after the run ends, it holds every line of the current receipt, cancelled lines
			// included, as the cancel test relies on.
			get { return Domain.Slots.CurrentReceipt.ReceiptItems.ToArray(); }
		}

		[Fact]
		public void AMarkedArticleAsksForItsCodeAndIsSoldOnePieceWithEitherCode()
		{
			string caption = null, refused = null;
			// Enter with no code is refused with a message and the item screen stays open until
			// the УКЗ is scanned; the sold line then has Count 1 and the code in Ukz.
			Ui.Sta(() => Ui.Run(Login, Sale,
				Ui.On<ReceiptBodyForm>("2014\r"),
				Ui.On<ReceiptItemInfoForm>(f => { caption = Label(f, "captionLabel"); Ui.Type("\r"); }),
				Ui.On<MessageForm>(f => { refused = f.Controls[0].Text; Ui.Type("\r"); }),
				Ui.On<ReceiptItemInfoForm>(f => Scan(Ukz)),
				Ui.On<ReceiptBodyForm>(f => { })));
			Assert.EndsWith(": Введите код маркировки", caption);
			Assert.Equal("Введите код маркировки", refused);
			Assert.Equal("Тапочки домашние 1 " + Ukz, string.Join("; ", Items.Select(i => i.ArticleName + " " + i.Count + " " + i.Ukz)));
		}

		[Fact]
		public void AMarkedItemIsFoundForCancellingByTypingItsCode()
		{
			// Two pieces of 2012 are sold with different codes. Typing Si1 on the cancel-item form
			// finds only the first row, so only that row ends up cancelled.
			Ui.Sta(() => Ui.Run(new[] { Login, Sale }.Concat(SellMarked(Si1)).Concat(SellMarked(Si2)).Concat(new[] {
				Ui.On<ReceiptBodyForm>("\u001b"),
				Ui.On<CancelReceiptForm>("1"),
				// the typed characters are searched for one by one, then Enter cancels the found item
				Ui.On<CancelReceiptItemForm>(Si1),
				Ui.On<CancelReceiptItemForm>("\r"),
				Ui.On<ReceiptBodyForm>(f => { }) }).ToArray()));
			Assert.Equal(Si1 + " True; " + Si2 + " False", string.Join("; ", Items.Select(i => i.Si + " " + i.IsCancel)));
		}

		[Fact]
		public void AnArticleWithASerialNumberAsksForItAndItsWarrantyTalonPrintsIt()
		{
			bool asked = false;
			// The serial-number panel is checked on opening; the number, F7 and Enter are then
			// typed in one go.
			Ui.Sta(() => Ui.Run(Login, Sale,
				Ui.On<ReceiptBodyForm>("2015\r"),
				Ui.On<ReceiptItemInfoForm>(f => { asked = f.Controls.Find("pnlSerialNumberEnter", true)[0].Visible; Ui.Type("SN2024000123{F7}\r"); }),
				Ui.On<ReceiptBodyForm>(f => { })));
			Assert.True(asked);
			Assert.Equal("SN2024000123", Items.Single().SerialNumber);
			Assert.Contains("ГАРАНТИЙНЫЙ ТАЛОН", Printed);
			// The talon shows the serial and a date of today plus twelve months, so the expected
			// text builds that date the same way.
			Assert.Contains("Фен, 1 шт\n   серийный номер SN2024000123\n   гарантия 12 мес., до " + DateTime.Today.AddMonths(12).ToString("dd.MM.yyyy"), Printed);
		}

		[Fact]
		public void TheSoldCodeScannedOnTheRefundScreenSelectsItsRowAndACodeOfAnotherArticleIsNotSold()
		{
			string refused = null;
			// A code whose GTIN belongs to 2013 is refused for 2012 and the item screen stays open
			// until Si1 is scanned. Later, on the refund screen, scanning Si1 selects its row
			// before F12 pays the refund.
			Ui.Sta(() => Ui.Run(new[] { Login, Sale,
				Ui.On<ReceiptBodyForm>("2012\r"),
				// the GTIN of 2013
				Ui.On<ReceiptItemInfoForm>(f => Scan("010460000000035021AAA001")),
				Ui.On<MessageForm>(f => { refused = f.Controls[0].Text; Ui.Type("\r"); }),
				Ui.On<ReceiptItemInfoForm>(f => Scan(Si1)),
				Ui.On<ReceiptBodyForm>("{F12}") }.Concat(PaidAndOpenedForRefund()).Concat(new[] {
				Ui.On<RefundBodyForm>(f => { Scan(Si1); Ui.Type("{F12}"); }),
				Pay("\r"),
				Ui.When<PaymentForm>(f => Domain.Journal.Documents("Refund").Count == 1, f => Ui.Type("\u001b")),
				Ui.On<FindRefundReceiptForm>(f => { }) }).ToArray()));
			Assert.Equal("Gtin в карточке товара не соответствует СИ!", refused);
			// Only the text after the last ВОЗВРАТ is searched, so the match must come from the
			// refund document and not from the sale printed before it.
			Assert.Contains("= 299.00\n   СИ: " + Si1, Printed.Substring(Printed.LastIndexOf("ВОЗВРАТ")));
		}

		[Fact]
		public void ASecondRefundTakesTheMarkedRowNotReturnedYet()
		{
			// 1001 is sold alongside the two marked pieces. The first refund takes Si1, so when
			// the same receipt is found again, scanning Si2 selects the 2012 row not yet returned.
			Ui.Sta(() => Ui.Run(new[] { Login, Sale }.Concat(SellMarked(Si1)).Concat(SellMarked(Si2)).Concat(new[] {
				Ui.On<ReceiptBodyForm>("1001\r{F12}") }).Concat(PaidAndOpenedForRefund()).Concat(new[] {
				Ui.On<RefundBodyForm>("2012\r"),
				Ui.On<RefundItemInfoForm>(f => Scan(Si1)),
				Ui.On<RefundBodyForm>("{F12}"),
				Pay("\r"),
				Ui.When<PaymentForm>(f => Domain.Journal.Documents("Refund").Count == 1, f => Ui.Type("\u001b")),
				Ui.On<FindRefundReceiptForm>("\r"),
				Ui.On<RefundBodyForm>("2012\r"),
				Ui.On<RefundItemInfoForm>(f => Scan(Si2)),
				Ui.On<RefundBodyForm>(f => { }) }).ToArray()));
			// Each row reads article, selected/sold count and code; 1001 stays unselected, with an
			// empty code.
			Assert.Equal("2012 1/1 " + Si2 + "; 1001 0/1 ", string.Join("; ",
				Domain.Market.RefundReceipt.RefundReceiptItems.Select(i => i.ArticleCode + " " + i.SelectedCount + "/" + i.Count + " " + i.Si)));
		}

		[Fact]
		public void TheMarkedItemIsPrintedAndJournaledWithItsCodeAndItsRefundAsksForIt()
		{
			string asked = null, refused = null, again = null;
			// A scan that is not a marking code is refused and the form stays open. After Si1 is
			// accepted, F3 clears the choice, so typing 2012 asks for the code again.
			Ui.Sta(() => Ui.Run(new[] { Login, Sale }.Concat(SellMarked(Si1)).Concat(new[] {
				Ui.On<ReceiptBodyForm>("{F12}") }).Concat(PaidAndOpenedForRefund()).Concat(new[] {
				Ui.On<RefundBodyForm>("2012\r"),
				Ui.On<RefundItemInfoForm>(f => { asked = Label(f, "infoLabel"); Scan("XYZ-NOT-A-MARK"); }),
				Ui.On<MessageForm>(f => { refused = f.Controls[0].Text; Ui.Type("\r"); }),
				Ui.On<RefundItemInfoForm>(f => Scan(Si1)),
				// F3 clears the choice and its code
				Ui.On<RefundBodyForm>("{F3}2012\r"),
				Ui.On<RefundItemInfoForm>(f => { again = Label(f, "infoLabel"); Scan(Si1); }),
				Ui.On<RefundBodyForm>(f => { }) }).ToArray()));
			Assert.Contains("= 299.00\n   СИ: " + Si1, Printed);
			// The sale's journal document keeps the code on its item element, in the si attribute.
			Assert.Equal(Si1, Domain.Journal.Documents("Sell").Single()["item"].GetAttribute("si"));
			Assert.Equal("Отсканируйте код маркировки (СИ)", asked);
			Assert.Equal("Отсканирован неверный код!", refused);
			Assert.Equal("Отсканируйте код маркировки (СИ)", again);
			// After F3 and a second scan, the only refund row holds Si1 with SelectedCount 1, not
			// 2.
			Receipt.OfflineReceiptItem refunded = Domain.Market.RefundReceipt.RefundReceiptItems.Single();
			Assert.Equal(Si1 + " 1", refunded.Si + " " + refunded.SelectedCount);
		}
	}
}
