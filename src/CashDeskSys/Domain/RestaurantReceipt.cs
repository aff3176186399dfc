/*
 * A restaurant order kept as a sale receipt with order number, place, waiter, open time and guest
 * count; a new place number is checked against the hall profile. Adding a line first resumes an
 * unfinished time-tariffed line with the same pack code; otherwise the base sale logic adds it, a
 * modifier is moved behind its dish, and a time-tariffed line starts tariffication.
 */
using System;

using QuaneRen.MP2003.CashDesk.Globals;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Заказ ресторана: чек продажи места зала, который ведёт официант
	/// </summary>
	public class RestaurantReceipt : Receipt
	{
		private int placeNumber;

		public RestaurantReceipt(int orderNumber, int placeNumber, int cashierId, string cashierName, DateTime openTime)
			: base(ReceiptType.Sell)
		{
			OrderNumber = orderNumber;
			this.placeNumber = placeNumber;
			CashierId = cashierId;
			CashierName = cashierName;
			OpenTime = openTime;
			GuestCount = 1;
		}

		public int OrderNumber { get; private set; }

		/// <summary>
		/// Номер места (стола) заказа: место, которого нет в залах, не принимается
		/// </summary>
		public int PlaceNumber
		{
			get { return placeNumber; }
			set
			{
				if (CashProfile.GetUniqueInstance().HallProfile.FindPlace(value) == null)
				{
					CashDeskDomainService.GetUniqueInstance().ShowDomainMessage(MessageType.Error, true, "В зале нет места " + value);
					return;
				}
				placeNumber = value;
			}
		}

		public CashProfile.Place Place
		{
			get { return CashProfile.GetUniqueInstance().HallProfile.FindPlace(PlaceNumber); }
		}

		/// <summary>
		/// Официант заказа
		/// </summary>
		public int CashierId { get; private set; }
		public string CashierName { get; private set; }

		public DateTime OpenTime { get; private set; }
		public int GuestCount { get; set; }

		/// <summary>
		/// Все позиции заказа отправлены на кухню
		/// </summary>
		public bool PrintOrderFlag
		{
			// An order with no live lines gives false, so an empty order never counts as sent.
			get { return ReceiptItemsWithoutCancel.Length > 0 && Array.TrueForAll(ReceiptItemsWithoutCancel, i => i.IsSaved); }
		}

		public string PrintOrderFlagDescription
		{
			get { return PrintOrderFlag ? "Да" : "Нет"; }
		}

		/// <summary>
		/// Добавить позицию; модификатор встаёт за своим блюдом, позиция с тарификацией
		/// по времени (новая или ещё не законченная) открывает экран тарификации
		/// </summary>
		public override bool AddReceiptItem(string code, CashProfile.Device device, object extData, bool isModificator, bool needFindDiscount)
		{
			CashDeskDomainService domain = CashDeskDomainService.GetUniqueInstance();
			// If the current line is itself a modifier, its parent is used, so a modifier always
			// attaches to the dish rather than to another modifier. A missing or cancelled current
			// line gives no parent.
			ReceiptItem parent = CurrentReceiptItem == null || CurrentReceiptItem.IsCancel ? null
				: CurrentReceiptItem.ParentItem ?? CurrentReceiptItem;
			if (isModificator && parent == null)
			{
				domain.ShowDomainMessage(MessageType.Error, true, "Модификатор добавляется к блюду заказа");
				return false;
			}
			// PackId is compared as text with the entered code, so entering the same pack again
			// reopens the running line instead of adding a second one.
			ReceiptItem running = Items.Find(i => !i.IsCancel && i.IsTariffication
				&& i.TarifficationStatus != ReceiptItem.ReceiptItemTarifficationStatus.Ended && i.PackId.ToString() == code);
			if (running != null)
			{
				CurrentReceiptItem = running;
				domain.ManualTarifficationEnter(running);
				return true;
			}
			if (!base.AddReceiptItem(code, device, extData, isModificator, needFindDiscount))
				return false;
			ReceiptItem item = CurrentReceiptItem;
			if (isModificator)
			{
				item.ParentItem = parent;
				Items.Remove(item);
				// The new item was already removed above, so indices refer to the remaining lines.
				// Example: with the dish at 2 and modifiers at 3 and 4, the scan stops at 5 and
				// the new modifier goes there.
				int index = Items.IndexOf(parent) + 1;
				while (index < Items.Count && Items[index].ParentItem == parent)
					index++;
				Items.Insert(index, item);
				OnStatusChanged();
			}
			if (item.IsTariffication)
			{
				item.UpdateTarifficationCount(DateTime.Now);
				OnStatusChanged();
				domain.ManualTarifficationEnter(item);
			}
			return true;
		}
	}
}
