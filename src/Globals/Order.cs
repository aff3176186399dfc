using System;

using QuaneRen.Globals.Units;

namespace QuaneRen.MP2003.CashDesk.Globals
{
	/// <summary>
	/// Открытый заказ ресторана в списке заказов официанта
	/// </summary>
	public class Order
	{
		public Order(int orderNum, int place, string placeName, int guestCount, Money orderSum, DateTime openTime, string printOrderDescription)
		{
			OrderNum = orderNum;
			Place = place;
			PlaceName = placeName;
			GuestCount = guestCount;
			OrderSum = orderSum;
			OpenTime = openTime;
			PrintOrderDescription = printOrderDescription;
		}

		public int OrderNum { get; private set; }
		public int Place { get; private set; }
		public string PlaceName { get; private set; }
		public int GuestCount { get; private set; }
		public Money OrderSum { get; private set; }
		public DateTime OpenTime { get; private set; }

		/// <summary>
		/// Заказ отправлен на кухню целиком ("Да" / "Нет")
		/// </summary>
		public string PrintOrderDescription { get; private set; }
	}
}
