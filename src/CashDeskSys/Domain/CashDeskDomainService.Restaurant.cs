using System;
using System.Collections.Generic;
using System.IO;

using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.Globals;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Доменный сервис кассы: ресторан - залы, места, заказы, официанты, разделение заказа,
	/// отмена позиции с причиной, тарификация по времени, оплата заказа
	/// </summary>
	public partial class CashDeskDomainService
	{
		private RestaurantManager restaurant;
		private HallChoiseForm hallChoiseForm;
		private HallChoiseForm movingHallChoiseForm;
		private HallForm hallForm;
		private HallForm movingHallForm;
		private RestaurantReceiptBodyForm orderForm;
		private CashProfile.Hall hallBeforeMoving;
		private int blockedPlace;
		private System.Windows.Forms.Timer tarifficationTimer;
		private List<Receipt.ReceiptItem> itemsBeforeDevide;
		private Receipt[] slotReceipts;
		private bool isOrderListShown;
		private bool isNewOrderAsked;

		/// <summary>
		/// Ресторан: заказы, места, меню
		/// </summary>
		public RestaurantManager Restaurant
		{
			get { return restaurant ?? (restaurant = new RestaurantManager(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "orders.xml"))); }
		}

		/// <summary>
		/// Заказ переносится (разделяется) на другое место: залы и места показываются для выбора места
		/// </summary>
		public bool IsMovingOrder { get; private set; }

		#region Halls and places
		/// <summary>
		/// Список залов ресторана
		/// </summary>
		public void EnterHallChoise()
		{
			hallChoiseForm = new HallChoiseForm();
			hallChoiseForm.ChildShow(TopFormInfo);
		}

		public void ExitHallChoise()
		{
			if (IsMovingOrder)
			{
				EndMoving();
				return;
			}
			hallChoiseForm.ChildHide();
			RestoreSlots();
		}

		/// <summary>
		/// План зала с его местами
		/// </summary>
		public void ShowHall(CashProfile.Hall hall)
		{
			Restaurant.CurrentHall = hall;
			HallForm form = new HallForm();
			if (IsMovingOrder)
				movingHallForm = form;
			else
				hallForm = form;
			form.ChildShow(TopFormInfo);
		}

		public void ExitHall()
		{
			(IsMovingOrder ? movingHallForm : hallForm).ChildHide();
		}

		/// <summary>
		/// Место зала по номеру, набранному официантом
		/// </summary>
		public void ShowPlace(int placeNumber)
		{
			CashProfile.Place place = Restaurant.CurrentHall.Places.Find(p => p.PlaceNumber == placeNumber);
			if (place == null)
				ShowDomainMessage(MessageType.Error, true, "В зале нет места " + placeNumber);
			else
				ShowPlace(place);
		}

		/// <summary>
		/// Открыть место: его заказы (продолжить или начать новый) или сразу новый заказ;
		/// при переносе заказа - разделение заказа с новым заказом этого места
		/// </summary>
		public void ShowPlace(CashProfile.Place place)
		{
			if (Restaurant.IsBlocked(place.PlaceNumber) && (!IsMovingOrder || place.PlaceNumber != Restaurant.CurrentOrder.PlaceNumber))
			{
				ShowDomainMessage(MessageType.Error, true, "Место " + place.PlaceNumber + " занято: его заказ открыт. Снимите блокировку места");
				return;
			}
			if (IsMovingOrder)
			{
				StartDevideOrder(place);
				return;
			}
			Restaurant.CurrentPlace = place;
			RestaurantReceipt[] orders = Restaurant.PlaceOrders(place.PlaceNumber);
			if (orders.Length == 0)
			{
				NewOrder();
				return;
			}
			OrderListForm form = new OrderListForm();
			form.Orders = orders;
			isOrderListShown = true;
			isNewOrderAsked = false;
			form.ChildShow(TopFormInfo);
			isOrderListShown = false;
			if (form.Order != null)
				ShowOrder(form.Order);
			else if (isNewOrderAsked)
				NewOrder();
		}

		/// <summary>
		/// Место, за которым стоит касса
		/// </summary>
		public void ShowMyPlace()
		{
			CashProfile.Place place = CurrentCashProfile.HallProfile.FindPlace(CurrentCashProfile.HallProfile.MyPlace);
			if (place == null)
				ShowDomainMessage(MessageType.Error, true, "Место кассы не задано");
			else
				ShowPlace(place);
		}

		/// <summary>
		/// Вызвать официанта к месту кассы: вызов печатается на принтере кухни
		/// </summary>
		public void CallWaiter()
		{
			int place = CurrentCashProfile.HallProfile.MyPlace;
			if (place == 0)
			{
				ShowDomainMessage(MessageType.Error, true, "Место кассы не задано");
				return;
			}
			List<string> lines = new List<string>();
			foreach (RestaurantReceipt order in Restaurant.PlaceOrders(place))
				lines.Add("Официант: " + order.CashierName);
			Restaurant.KitchenPrinter.Print("ВЫЗОВ ОФИЦИАНТА. МЕСТО " + place, lines);
			ShowDomainMessage(MessageType.Information, "Официант вызван");
		}

		/// <summary>
		/// Снять блокировку мест, заказы которых остались открытыми (касса закрылась с открытым заказом)
		/// </summary>
		public void ReleaseBlockingPlace()
		{
			int[] released = Restaurant.ReleaseBlockedPlaces();
			ShowDomainMessage(MessageType.Information, released.Length == 0 ? "Занятых мест нет"
				: "Блокировка снята с мест: " + string.Join(", ", Array.ConvertAll(released, p => p.ToString())));
		}
		#endregion

		#region Orders
		/// <summary>
		/// Официант прикладывает карту или набирает пароль (null - не опознан или отказался)
		/// </summary>
		private CashProfile.CashierInfo EnterWaiter()
		{
			WaiterEnterForm form = new WaiterEnterForm();
			form.Description = "Официант заказа";
			form.ChildShow(TopFormInfo);
			if (form.CashierKey == "")
				return null;
			CashProfile.CashierInfo waiter = FindCashier(form.CashierKey);
			if (waiter == null)
				ShowDomainMessage(MessageType.Error, true, "Официант не найден");
			return waiter;
		}

		/// <summary>
		/// Новый заказ текущего места; его ведёт опознанный официант. Из списка заказов места
		/// заказ начинается, когда список закрылся
		/// </summary>
		public void NewOrder()
		{
			if (isOrderListShown)
			{
				isNewOrderAsked = true;
				return;
			}
			CashProfile.CashierInfo waiter = EnterWaiter();
			if (waiter != null)
				ShowOrder(Restaurant.NewOrder(Restaurant.CurrentPlace.PlaceNumber, waiter.CashierId, waiter.Name));
		}

		/// <summary>
		/// Открытый заказ по номеру
		/// </summary>
		public void ShowOrder(int orderNumber)
		{
			RestaurantReceipt order = Restaurant.FindOrder(orderNumber);
			if (order == null)
				ShowDomainMessage(MessageType.Error, true, "Открытого заказа " + orderNumber + " нет");
			else if (Restaurant.IsBlocked(order.PlaceNumber))
				ShowDomainMessage(MessageType.Error, true, "Место " + order.PlaceNumber + " занято: его заказ открыт. Снимите блокировку места");
			else
				ShowOrder(order);
		}

		/// <summary>
		/// Открытые заказы официанта; выбранный продолжается
		/// </summary>
		public void ShowMyOrders()
		{
			CashProfile.CashierInfo waiter = EnterWaiter();
			if (waiter == null)
				return;
			List<Order> rows = new List<Order>();
			foreach (RestaurantReceipt order in Restaurant.WaiterOrders(waiter.CashierId))
				rows.Add(new Order(order.OrderNumber, order.PlaceNumber, order.Place == null ? "" : order.Place.Name, order.GuestCount,
					order.ReceiptSum, order.OpenTime, order.PrintOrderFlagDescription));
			if (rows.Count == 0)
			{
				ShowDomainMessage(MessageType.Information, "У официанта " + waiter.Name + " нет открытых заказов");
				return;
			}
			MyOrdersForm form = new MyOrdersForm();
			form.Orders = rows.ToArray();
			form.ChildShow(TopFormInfo);
			if (form.Order != null)
				ShowOrder(form.Order.OrderNum);
		}

		/// <summary>
		/// Экран заказа: заказ занимает слоты продажи, место блокируется
		/// </summary>
		private void ShowOrder(RestaurantReceipt order)
		{
			Restaurant.CurrentOrder = order;
			Restaurant.CurrentPlace = order.Place;
			blockedPlace = order.PlaceNumber;
			Restaurant.Block(blockedPlace);
			PutOrderInSlots(order);
			Restaurant.UpdateCurrentGroup();
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 10000;
			timer.Tick += delegate { UpdateTariffication(); };
			orderForm = new RestaurantReceiptBodyForm();
			orderForm.Disposed += delegate { timer.Dispose(); };
			tarifficationTimer = timer;
			orderForm.ChildShow(TopFormInfo);
			timer.Start();
		}

		/// <summary>
		/// Уйти с экрана заказа: заказ с позициями остаётся открытым, место освобождается
		/// </summary>
		private void ExitOrder()
		{
			RestaurantReceipt order = Restaurant.CurrentOrder;
			tarifficationTimer.Stop();
			UpdateTariffication();
			orderForm.ChildHide();
			Restaurant.Unblock(blockedPlace);
			Restaurant.Keep(order);
		}

		/// <summary>
		/// Отправить новые позиции заказа на кухню и уйти с экрана заказа
		/// </summary>
		public void SaveCurrentOrder()
		{
			RestaurantReceipt order = Restaurant.CurrentOrder;
			List<string> lines = new List<string>();
			foreach (Receipt.ReceiptItem item in order.ReceiptItems)
			{
				if (item.IsCancel || item.IsSaved)
					continue;
				item.IsSaved = true;
				lines.Add(Line(item.ArticleNameForView, item.Count + " " + item.UnitName));
			}
			if (lines.Count > 0)
			{
				lines.Insert(0, "Официант: " + order.CashierName);
				Restaurant.KitchenPrinter.Print("ЗАКАЗ " + order.OrderNumber + ". МЕСТО " + order.PlaceNumber, lines);
			}
			ExitOrder();
		}

		private void PutOrderInSlots(RestaurantReceipt order)
		{
			int current = Slots.CurrentSlotNumber;
			if (slotReceipts == null)
			{
				slotReceipts = new Receipt[Slots.SlotCount];
				for (int i = 0; i < Slots.SlotCount; i++)
				{
					Slots.CurrentSlotNumber = i;
					slotReceipts[i] = Slots.CurrentReceipt;
				}
			}
			for (int i = 0; i < Slots.SlotCount; i++)
			{
				Slots.CurrentSlotNumber = i;
				Slots.CurrentReceipt = order;
			}
			Slots.CurrentSlotNumber = current;
		}

		/// <summary>
		/// Вернуть в слоты чеки продажи, бывшие там до залов
		/// </summary>
		private void RestoreSlots()
		{
			if (slotReceipts == null)
				return;
			int current = Slots.CurrentSlotNumber;
			for (int i = 0; i < Slots.SlotCount; i++)
			{
				Slots.CurrentSlotNumber = i;
				Slots.CurrentReceipt = slotReceipts[i];
			}
			Slots.CurrentSlotNumber = current;
			slotReceipts = null;
		}

		/// <summary>
		/// Выход из окна оплаты заказа: оплаченный заказ закрывается, место свободно
		/// </summary>
		private void OrderPaymentExit(RestaurantReceipt order)
		{
			if (order.IsOpen)
				orderForm.RefreshFormData();
			else
				ExitOrder();
		}
		#endregion

		#region Cancel
		/// <summary>
		/// Причины отмены позиций заказа (data/Reasons.xml)
		/// </summary>
		public TxtBinInfo[] CancelOrderReasons
		{
			get { return Reasons(TxtBinCls.CancelOrderReason); }
		}

		/// <summary>
		/// Причина отмены отправленных на кухню позиций (null - отказ); отмена печатается на принтере кухни
		/// </summary>
		private string CancelSavedItems(RestaurantReceipt order, List<Receipt.ReceiptItem> items)
		{
			List<string> lines = new List<string>();
			foreach (Receipt.ReceiptItem item in items)
				if (item.IsSaved && !item.IsCancel)
					lines.Add(Line(item.ArticleNameForView, item.Count + " " + item.UnitName));
			if (lines.Count == 0)
				return "";
			CancelOrderReasonsForm form = new CancelOrderReasonsForm();
			form.ChildShow(TopFormInfo);
			if (form.Reason == null)
				return null;
			lines.Add("Причина: " + form.Reason.Text);
			Restaurant.KitchenPrinter.Print("ОТМЕНА. ЗАКАЗ " + order.OrderNumber + ". МЕСТО " + order.PlaceNumber, lines);
			return form.Reason.Text;
		}

		/// <summary>
		/// Отменить блюдо заказа с его модификаторами; отправленное на кухню - по причине
		/// </summary>
		private void CancelOrderItem(RestaurantReceipt order, Receipt.ReceiptItem item)
		{
			List<Receipt.ReceiptItem> items = order.Items.FindAll(i => i == item || i.ParentItem == item);
			string reason = CancelSavedItems(order, items);
			if (reason == null)
				return;
			foreach (Receipt.ReceiptItem cancelled in items)
			{
				if (!cancelled.IsCancel && cancelled.IsSaved)
					cancelled.CancelReason = reason;
				cancelled.IsCancel = true;
			}
			order.OnStatusChanged();
		}

		/// <summary>
		/// Отменить заказ целиком (касса ресторана): место освобождается
		/// </summary>
		private void CancelOrder(RestaurantReceipt order)
		{
			string reason = CancelSavedItems(order, order.Items);
			if (reason == null)
				return;
			CancelItemsAndPayments(order);
			order.OnStatusChanged();
			ExitOrder();
		}
		#endregion

		#region Moving and dividing an order
		/// <summary>
		/// Перенести заказ (или часть его) на другое место: выбор зала и места
		/// </summary>
		public void GoToPlaceFromRestaurantReceiptBody()
		{
			IsMovingOrder = true;
			hallBeforeMoving = Restaurant.CurrentHall;
			movingHallChoiseForm = new HallChoiseForm();
			movingHallChoiseForm.ChildShow(TopFormInfo);
		}

		private void EndMoving()
		{
			IsMovingOrder = false;
			movingHallChoiseForm.ChildHide();
			Restaurant.CurrentHall = hallBeforeMoving;
			Restaurant.OrderForDevide = null;
			if (Restaurant.CurrentOrder.ReceiptItemsWithoutCancel.Length == 0)
				ExitOrder();
			else
				orderForm.RefreshFormData();
		}

		/// <summary>
		/// Разделение заказа: новый заказ выбранного места, позиции переносятся между заказами
		/// </summary>
		private void StartDevideOrder(CashProfile.Place place)
		{
			RestaurantReceipt order = Restaurant.CurrentOrder;
			itemsBeforeDevide = new List<Receipt.ReceiptItem>(order.Items);
			Restaurant.OrderForDevide = Restaurant.NewOrder(place.PlaceNumber, order.CashierId, order.CashierName);
			new DevideOrderForm().ChildShow(TopFormInfo);
		}

		/// <summary>
		/// Перенести блюдо с модификаторами (или модификатор с его блюдом) в другой заказ
		/// </summary>
		private static void MoveItem(Receipt.ReceiptItem item, Receipt target)
		{
			Receipt source = item.Receipt;
			Receipt.ReceiptItem dish = item.ParentItem ?? item;
			Receipt.ReceiptItem copy = null;
			foreach (Receipt.ReceiptItem moved in source.Items.FindAll(i => i == dish || i.ParentItem == dish))
			{
				Receipt.ReceiptItem added = moved.CopyTo(target, copy);
				copy = copy ?? added;
				target.Items.Add(added);
				source.Items.Remove(moved);
			}
			source.ItemsChanged();
			target.ItemsChanged();
		}

		private static void MoveAll(Receipt source, Receipt target)
		{
			while (source.ReceiptItemsWithoutCancel.Length > 0)
				MoveItem(source.ReceiptItemsWithoutCancel[0], target);
		}

		public void DevideOrderOldNew(Receipt.ReceiptItem item)
		{
			MoveItem(item, Restaurant.OrderForDevide);
		}

		public void DevideOrderOldNewAll()
		{
			MoveAll(Restaurant.CurrentOrder, Restaurant.OrderForDevide);
		}

		public void DevideOrderNewOld(Receipt.ReceiptItem item)
		{
			MoveItem(item, Restaurant.CurrentOrder);
		}

		public void DevideOrderNewOldAll()
		{
			MoveAll(Restaurant.OrderForDevide, Restaurant.CurrentOrder);
		}

		/// <summary>
		/// Принять разделение: новый заказ с позициями открывается на своём месте
		/// </summary>
		public void DevideOrderOk()
		{
			Restaurant.Keep(Restaurant.OrderForDevide);
			EndMoving();
		}

		/// <summary>
		/// Отказаться от разделения: заказ остаётся прежним
		/// </summary>
		public void DevideOrderCancel()
		{
			RestaurantReceipt order = Restaurant.CurrentOrder;
			order.Items.Clear();
			order.Items.AddRange(itemsBeforeDevide);
			order.ItemsChanged();
			EndMoving();
		}
		#endregion

		#region Tariffication
		/// <summary>
		/// Экран тарификации позиции: старт, пауза, стоп
		/// </summary>
		public void ManualTarifficationEnter(Receipt.ReceiptItem item)
		{
			TarifficationInfoForm form = new TarifficationInfoForm();
			form.ReceiptItem = item;
			form.ChildShow(TopFormInfo);
		}

		public void ManualTarifficationStart(Receipt.ReceiptItem item)
		{
			item.StartTariffication(DateTime.Now);
			item.Receipt.OnStatusChanged();
		}

		public void ManualTarifficationPause(Receipt.ReceiptItem item)
		{
			item.StopTariffication(DateTime.Now, Receipt.ReceiptItem.ReceiptItemTarifficationStatus.tsPause);
			item.Receipt.OnStatusChanged();
		}

		public void ManualTarifficationStop(Receipt.ReceiptItem item)
		{
			item.StopTariffication(DateTime.Now, Receipt.ReceiptItem.ReceiptItemTarifficationStatus.Ended);
			item.Receipt.OnStatusChanged();
		}

		/// <summary>
		/// Сумма идущей тарификации следует за временем
		/// </summary>
		private void UpdateTariffication()
		{
			RestaurantReceipt order = Restaurant.CurrentOrder;
			bool changed = false;
			foreach (Receipt.ReceiptItem item in order.ReceiptItemsWithoutCancel)
			{
				if (item.IsTariffication && item.TarifficationStatus == Receipt.ReceiptItem.ReceiptItemTarifficationStatus.tsStart)
				{
					item.UpdateTarifficationCount(DateTime.Now);
					changed = true;
				}
			}
			if (!changed)
				return;
			order.OnStatusChanged();
			if (orderForm.IsTopForm)
				orderForm.RefreshFormData();
		}
		#endregion
	}
}
