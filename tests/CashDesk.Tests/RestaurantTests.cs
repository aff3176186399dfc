/*
 * Tests restaurant mode through its forms: before each test the constructor resets state and turns
 * the mode on, and helpers write open orders into orders.xml for the program to load. Each run is
 * a sequence of key and click steps, after which tests check the current or per-place orders,
 * kitchen.txt, orders.xml, the journal and the bank terminal log. Rows flattens an order into one
 * string, so one assertion covers every item with its cost, sent flag and cancel reason.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals;
using Xunit;

using static CashDesk.Tests.Ui;

namespace CashDesk.Tests
{
	/// <summary>
	/// Restaurant mode: F3 opens the halls, "1" the main hall, F2 finds a place by number,
	/// a waiter shows the card ;2121? (Смирнова Ольга). Orders kept in orders.xml come back after a restart.
	/// </summary>
	public class RestaurantTests
	{
		private static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
		/// <summary>
		/// F4 on the main form leads to the hall choice, where 1 and Enter pick hall 1.
		/// </summary>
		private static readonly Ui.Step Hall = Ui.On<MainForm>("{F4}");
		private static readonly Ui.Step MainHall = Ui.On<HallChoiseForm>("1\r");

		public RestaurantTests()
		{
			// xUnit builds a new instance for every test, so each one starts from Ui.Fresh with
			// restaurant mode on; tests set other parameters after this.
			Ui.Fresh();
			Ui.Param("RestaurantMode", "true");
		}

		/// <summary>
		/// Open orders as the program left them (waiter 3, two guests)
		/// </summary>
		private static void Orders(params string[] orders)
		{
			// Replaces the whole file; next="9" is the number the next new order gets, as the
			// second test checks.
			File.WriteAllText(Path.Combine(Dir, "orders.xml"), "<orders next=\"9\">" + string.Concat(orders) + "</orders>");
		}

		private static string Order(int number, int place, params string[] items)
		{
			return string.Format("<order number=\"{0}\" place=\"{1}\" waiter=\"3\" waiterName=\"Смирнова Ольга\" open=\"2025-05-01T12:00:00\" guests=\"2\">{2}</order>",
				number, place, string.Concat(items));
		}

		private static string Item(string code, int kopecks, string more = "saved=\"true\"")
		{
			// Price is in kopecks, so 9000 shows as 90.00; the default extra attribute marks the
			// item as sent, and callers replace it to add attributes, e.g. parent="0" makes the
			// split test's item show as the first dish's modificator.
			return string.Format("<item code=\"{0}\" pack=\"{0}\" price=\"{1}\" count=\"1\" type=\"Pieces\" {2} />", code, kopecks, more);
		}

		private static string Rows(Receipt order)
		{
			// A row reads like "Чай чёрный 90.00 sent cancelled Долгое ожидание"; TotalCost is
			// before the manual discount, as the split discount test shows.
			return string.Join("; ", order.ReceiptItems.Select(i => i.ArticleNameForView.Trim() + " " + i.TotalCost
				+ (i.IsSaved ? " sent" : "") + (i.IsCancel ? " cancelled " + i.CancelReason : "")));
		}

		private static string Kitchen()
		{
			// Tests search only after the IndexOf of a cancellation header, so lines of the
			// earlier send ticket do not match.
			return File.ReadAllText(Path.Combine(Dir, "kitchen.txt"));
		}

		private static void Click(Form form, string text)
		{
			Control button = form.Controls.Find("grpTree", true)[0].Controls.Cast<Control>().First(c => c.Text == text);
			// OnMouseClick is protected, so reflection raises the button's click without a real
			// mouse: left button, one click at (5,5).
			typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(button, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
		}

		[Fact]
		public void OpeningAFreePlaceStartsAnOrderOfTheWaiterWhoShowedTheCard()
		{
			string caption = null;
			// Place 4 has no order, so after the place number the waiter's card is asked for, and
			// a new order opens there with the card's waiter as cashier.
			Ui.Sta(() => Ui.Run(Login, Hall, MainHall, Ui.On<HallForm>("{F2}"), Ui.On<NumberKeyboardForm>("4\r"),
				Ui.On<WaiterEnterForm>(";2121?"),
				Ui.On<RestaurantReceiptBodyForm>(f => caption = f.Controls.Find("captionLabel", true)[0].Text)));
			RestaurantReceipt order = Domain.Restaurant.CurrentOrder;
			Assert.Equal("Место 4", caption);
			Assert.Equal(new object[] { 4, 3, "Смирнова Ольга" }, new object[] { order.PlaceNumber, order.CashierId, order.CashierName });
		}

		[Fact]
		public void NewOrderFromThePlacesOrderListStartsOnceTheListIsClosed()
		{
			// Place 4 already holds order 5, so its order list appears; F2 there starts order 9
			// for the waiter of the other card.
			Orders(Order(5, 4, Item("5012", 9000)));
			Ui.Sta(() => Ui.Run(Login, Hall, MainHall, Ui.On<HallForm>("{F2}"), Ui.On<NumberKeyboardForm>("4\r"),
				Ui.On<OrderListForm>("{F2}"),
				Ui.On<WaiterEnterForm>(";2222?"),
				Ui.On<RestaurantReceiptBodyForm>(f => { })));
			RestaurantReceipt order = Domain.Restaurant.CurrentOrder;
			Assert.Equal("9 4 Кузнецов Игорь", order.OrderNumber + " " + order.PlaceNumber + " " + order.CashierName);
		}

		[Fact]
		public void InsMovesTheOrderOnlyToAPlaceThatExists()
		{
			Ui.Param("IsDemandCheckForRestaurant", "true");
			Orders(Order(5, 1, Item("5012", 9000)));
			string refused = null;
			// Backspace clears the offered place; 99 is refused with a message, after which 2
			// moves the order.
			Ui.Sta(() => Ui.Run(Login, Hall, MainHall, Ui.On<HallForm>("{F2}"), Ui.On<NumberKeyboardForm>("1\r"), Ui.On<OrderListForm>("\r"),
				Ui.On<RestaurantReceiptBodyForm>("{Insert}"),
				Ui.On<NumberKeyboardForm>("\b99\r"),
				Ui.On<MessageForm>(f => { refused = f.Controls[0].Text; Ui.Type("\r"); }),
				Ui.On<RestaurantReceiptBodyForm>("{Insert}"),
				Ui.On<NumberKeyboardForm>("\b2\r"),
				Ui.On<RestaurantReceiptBodyForm>(f => { })));
			Assert.Equal("В зале нет места 99", refused);
			Assert.Equal(2, Domain.Restaurant.CurrentOrder.PlaceNumber);
		}

		[Fact]
		public void DishesWithModificatorsAreSentToTheKitchenAndTheOrderIsContinuedFromThePlace()
		{
			string rows = null;
			// Clicks choose a category, a dish and one of its modificators; 5003 adds a dish by
			// code, F10 sends the order and returns to the hall, and reopening place 1 reloads it.
			Ui.Sta(() => Ui.Run(Login, Hall, MainHall, Ui.On<HallForm>("{F2}"), Ui.On<NumberKeyboardForm>("1\r"),
				Ui.On<WaiterEnterForm>(";2121?"),
				Ui.On<RestaurantReceiptBodyForm>(f => Click(f, "Горячее")),
				Ui.On<RestaurantReceiptBodyForm>(f => Click(f, "Стейк из говядины")),
				// the steak shows its modificators
				Ui.On<RestaurantReceiptBodyForm>(f => Click(f, "Прожарка medium")),
				Ui.On<RestaurantReceiptBodyForm>("5003\r{F10}"),
				Ui.On<HallForm>("{F2}"), Ui.On<NumberKeyboardForm>("1\r"),
				Ui.On<OrderListForm>("\r"),
				Ui.On<RestaurantReceiptBodyForm>(f => rows = Rows(Domain.Restaurant.CurrentOrder))));
			Assert.Equal("Стейк из говядины 890.00 sent; + Прожарка medium 0.00 sent; Борщ 350.00 sent", rows);
			Assert.Contains("ЗАКАЗ 1. МЕСТО 1", Kitchen());
			Assert.Contains("   + Прожарка medium", Kitchen());
		}

		[Fact]
		public void MyOrdersAreTheOpenOrdersOfTheWaiterKeptOverARestart()
		{
			Orders(Order(5, 2, Item("5012", 9000)), Order(6, 11, Item("5013", 12000)));
			string rows = null;
			Ui.Sta(() => Ui.Run(Login, Hall, MainHall, Ui.On<HallForm>("{F5}"), Ui.On<WaiterEnterForm>(";2121?"),
				Ui.On<MyOrdersForm>("{Down}\r"),
				Ui.On<RestaurantReceiptBodyForm>(f => rows = Domain.Restaurant.CurrentOrder.OrderNumber + ": " + Rows(Domain.Restaurant.CurrentOrder))));
			Assert.Equal("6: Морс клюквенный 120.00 sent", rows);
		}

		[Fact]
		public void SplitMovesDishesToANewOrderOfTheChosenPlaceAndBack()
		{
			// The modificator refers to the first dish, so moving the steak takes it along, and
			// every moved item stays sent.
			Orders(Order(5, 1, Item("5001", 89000), Item("5101", 0, "saved=\"true\" parent=\"0\""), Item("5003", 35000), Item("5012", 9000)));
			Ui.Sta(() => Ui.Run(Login, Hall, MainHall, Ui.On<HallForm>("{F2}"), Ui.On<NumberKeyboardForm>("1\r"), Ui.On<OrderListForm>("\r"),
				Ui.On<RestaurantReceiptBodyForm>("{F6}"),
				Ui.On<HallChoiseForm>("1\r"), Ui.On<HallForm>("{F2}"), Ui.On<NumberKeyboardForm>("2\r"),
				// the steak goes with its modificator; everything over, then the tea back
				Ui.On<DevideOrderForm>("{Up, Alt}{Down, Alt}{Down, Shift}{Down, Shift}{Down, Shift}{Left, Alt}{F8}"),
				Ui.On<RestaurantReceiptBodyForm>("\u001b"),
				Ui.On<HallForm>(f => { })));
			Assert.Equal("Чай чёрный 90.00 sent", Rows(Domain.Restaurant.PlaceOrders(1).Single()));
			Assert.Equal("Стейк из говядины 890.00 sent; + Прожарка medium 0.00 sent; Борщ 350.00 sent",
				Rows(Domain.Restaurant.PlaceOrders(2).Single()));
		}

		[Fact]
		public void SplitKeepsTheDiscountOfTheMovedDish()
		{
			Orders(Order(5, 1, Item("5003", 35000), Item("5012", 9000)));
			// Up selects the borscht before F11; the moved order sums 350.00 − 30.00 = 320.00
			// while its row still shows 350.00.
			Ui.Sta(() => Ui.Run(Login, Hall, MainHall, Ui.On<HallForm>("{F2}"), Ui.On<NumberKeyboardForm>("1\r"), Ui.On<OrderListForm>("\r"),
				Ui.On<RestaurantReceiptBodyForm>("{Up}{F11}"),
				Ui.On<ManualDiscoutForm>("\r"),
				Ui.On<ManualDiscountInputForm>("30\r"),
				Ui.On<RestaurantReceiptBodyForm>("{F6}"),
				Ui.On<HallChoiseForm>("1\r"), Ui.On<HallForm>("{F2}"), Ui.On<NumberKeyboardForm>("2\r"),
				Ui.On<DevideOrderForm>("{Up, Alt}{F8}"),
				Ui.On<RestaurantReceiptBodyForm>("\u001b"),
				Ui.On<HallForm>(f => { })));
			Receipt moved = Domain.Restaurant.PlaceOrders(2).Single();
			Assert.Equal("Борщ 350.00 sent = 320.00", Rows(moved) + " = " + moved.ReceiptSum);
		}

		[Fact]
		public void CancelledSplitLeavesTheOrderAsItWas()
		{
			Orders(Order(5, 1, Item("5003", 35000), Item("5012", 9000)));
			// The target is the order's own place and F9 closes the split without moving anything,
			// so both dishes stay in order 5.
			Ui.Sta(() => Ui.Run(Login, Hall, MainHall, Ui.On<HallForm>("{F2}"), Ui.On<NumberKeyboardForm>("1\r"), Ui.On<OrderListForm>("\r"),
				Ui.On<RestaurantReceiptBodyForm>("{F6}"),
				Ui.On<HallChoiseForm>("1\r"), Ui.On<HallForm>("{F2}"), Ui.On<NumberKeyboardForm>("1\r"),
				Ui.On<DevideOrderForm>("{Down, Alt}{F9}"),
				Ui.On<RestaurantReceiptBodyForm>("\u001b"),
				Ui.On<HallForm>(f => { })));
			Assert.Equal("Борщ 350.00 sent; Чай чёрный 90.00 sent", Rows(Domain.Restaurant.PlaceOrders(1).Single()));
		}

		[Fact]
		public void ASentDishIsCancelledWithAReasonThatTheKitchenGets()
		{
			Orders(Order(5, 1, Item("5003", 35000), Item("5012", 9000)));
			// Control+Delete on the selected sent dish asks a reason; the dish stays marked
			// cancelled, and the kitchen gets a cancellation ticket for order 5 naming it.
			Ui.Sta(() => Ui.Run(Login, Hall, MainHall, Ui.On<HallForm>("{F2}"), Ui.On<NumberKeyboardForm>("1\r"), Ui.On<OrderListForm>("\r"),
				Ui.On<RestaurantReceiptBodyForm>("{Delete, Control}"),
				Ui.On<CancelOrderReasonsForm>("{Down}\r"),
				Ui.On<RestaurantReceiptBodyForm>("\u001b"),
				Ui.On<HallForm>(f => { })));
			Assert.Equal("Борщ 350.00 sent; Чай чёрный 90.00 sent cancelled Долгое ожидание", Rows(Domain.Restaurant.PlaceOrders(1).Single()));
			Assert.Contains("Чай чёрный", Kitchen().Substring(Kitchen().IndexOf("ОТМЕНА. ЗАКАЗ 5")));
		}

		[Fact]
		public void TimeBillingCountsEveryStartedMinuteOfTheRunningAndPausedTime()
		{
			// 29 min 50 s before a pause, running again for 15 minutes: 45 started minutes at 10.00
			Orders(Order(5, 13, Item("5201", 1000, string.Format("tariff=\"tsStart\" start=\"{0:s}\" time=\"1790\"", DateTime.Now.AddMinutes(-15)))));
			// Entering the tariff item's code opens its info, and F7 ends billing: 1790 s paused
			// plus about 900 s running is about 2690 s, or 44.8 minutes, which
			// UpdateTarifficationCount rounds up to 45, as long as the run itself stays under the
			// 10 s left before 2700 s.
			Ui.Sta(() => Ui.Run(Login, Hall, Ui.On<HallChoiseForm>("2\r"), Ui.On<HallForm>("{F2}"), Ui.On<NumberKeyboardForm>("13\r"), Ui.On<OrderListForm>("\r"),
				Ui.On<RestaurantReceiptBodyForm>("5201\r"),
				Ui.On<TarifficationInfoForm>("{F7}"),
				Ui.On<RestaurantReceiptBodyForm>(f => { })));
			Receipt.ReceiptItem item = Domain.Restaurant.CurrentOrder.ReceiptItems.Single();
			Assert.Equal("45 450.00 Ended", item.Count + " " + item.TotalCost + " " + item.TarifficationStatus);
		}

		[Fact]
		public void APaidOrderIsPrintedAndItsPlaceIsFreeAgain()
		{
			Ui.Param("IsDemandCheckForRestaurant", "true");
			Orders(Order(5, 1, Item("5003", 35000), Item("5012", 9000)));
			RestaurantReceipt order = null;
			// Each When waits for its condition: the sum label filled before Enter pays, and the
			// order printed before Escape leaves. The journaled sum is 35000 + 9000 = 44000, and
			// order 5 leaves orders.xml.
			Ui.Sta(() => Ui.Run(Login, Hall, MainHall, Ui.On<HallForm>("{F2}"), Ui.On<NumberKeyboardForm>("1\r"), Ui.On<OrderListForm>("\r"),
				Ui.On<RestaurantReceiptBodyForm>(f => { order = Domain.Restaurant.CurrentOrder; Ui.Type("{F12}"); }),
				Ui.When<PaymentForm>(f => f.Controls.Find("receiptSumLabel", true)[0].Text != "", f => Ui.Type("\r")),
				Ui.When<PaymentForm>(f => order.IsPrinted, f => Ui.Type("\u001b")),
				Ui.On<HallForm>(f => { })));
			Assert.Empty(Domain.Restaurant.PlaceOrders(1));
			Assert.Equal("44000", Domain.Journal.Documents("Sell").Single().GetAttribute("sum"));
			Assert.Contains("Чай чёрный", File.ReadAllText(Domain.Printer.OutputFile));
			Assert.DoesNotContain("number=\"5\"", File.ReadAllText(Path.Combine(Dir, "orders.xml")));
		}

		[Fact]
		public void CancellingAPartlyPaidOrderCancelsItsCardPayment()
		{
			Ui.Param("IsDemandCheckForRestaurant", "true");
			Orders(Order(5, 1, Item("5012", 9000)));
			// Part of the sum is paid by card through the chosen terminal; the first cancel, with
			// Escape on the reasons, keeps the order, and the second, with a reason, cancels it,
			// logging a cancel line for the card payment and sending a cancellation ticket to the
			// kitchen.
			Ui.Sta(() => Ui.Run(Login, Hall, MainHall, Ui.On<HallForm>("{F2}"), Ui.On<NumberKeyboardForm>("1\r"), Ui.On<OrderListForm>("\r"),
				Ui.On<RestaurantReceiptBodyForm>("{F12}"),
				Ui.When<PaymentForm>(f => f.Controls.Find("receiptSumLabel", true)[0].Text != "", f => Ui.Type("{Down}50\r")),
				Ui.On<ChoiceBankTerminalForm>("\r"),
				// the sent dish asks the reason: Esc keeps the order, a reason cancels it
				Ui.On<PaymentForm>("\u001b"), Ui.On<CancelReceiptForm>("2"), Ui.On<CancelOrderReasonsForm>("\u001b"),
				Ui.On<PaymentForm>("\u001b"), Ui.On<CancelReceiptForm>("2"), Ui.On<CancelOrderReasonsForm>("{Down}\r"),
				Ui.On<HallForm>(f => { })));
			Assert.Contains(";5000;Отмена;100002;100001", File.ReadAllText(Path.Combine(Dir, "bankterminal-1.txt")));
			Assert.Empty(Domain.Restaurant.PlaceOrders(1));
			Assert.Contains("Чай чёрный", Kitchen().Substring(Kitchen().IndexOf("ОТМЕНА. ЗАКАЗ 5. МЕСТО 1")));
		}

		[Fact]
		public void ABlockedPlaceIsRefusedUntilTheBlockIsReleased()
		{
			// The file holds only a block on place 3, so opening it is refused; F4 on the hall and
			// Enter on the message lift the block, after which place 3 asks for a waiter like a
			// free place.
			File.WriteAllText(Path.Combine(Dir, "orders.xml"), "<orders next=\"9\"><blocked place=\"3\" /></orders>");
			string refused = null;
			Ui.Sta(() => Ui.Run(Login, Hall, MainHall, Ui.On<HallForm>("{F2}"), Ui.On<NumberKeyboardForm>("3\r"),
				Ui.On<MessageForm>(f => { refused = f.Controls[0].Text; Ui.Type("\r"); }),
				Ui.On<HallForm>("{F4}"), Ui.On<MessageForm>("\r"),
				Ui.On<HallForm>("{F2}"), Ui.On<NumberKeyboardForm>("3\r"),
				Ui.On<WaiterEnterForm>("\u001b"),
				Ui.On<HallForm>(f => { })));
			Assert.Equal("Место 3 занято: его заказ открыт. Снимите блокировку места", refused);
		}
	}
}
