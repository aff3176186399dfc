/*
 * Holds one manual item discount described by an XML element, plus the money amount, percent or
 * price level the cashier entered, and turns them into a discount sum. The input kind starts as
 * the element's default and picks the formula in GetDiscountSum.
 */
using System;
using System.Xml;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.Globals.CashDesk.Domain;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Ручная скидка позиции (data/Discounts.xml) и введённое кассиром значение
	/// </summary>
	public partial class DiscValues
	{
		private readonly XmlElement manualData;

		public DiscValues(XmlElement manualData) : this(manualData.GetAttribute("name"), "", "")
		{
			this.manualData = manualData;
			// Asks the element's input description for its default input kind, using a zero cost.
			ManualInputType = GetInputValue(new Money(0)).InputType;
			ManualMoney = new Money(0);
			ManualPercent = new Percent(0);
		}

		/// <summary>
		/// Parsed from the element on every read.
		/// </summary>
		public int DiscId { get { return int.Parse(manualData.GetAttribute("id")); } }

		public DiscountInputType ManualInputType { get; set; }
		public Money ManualMoney { get; set; }
		public Percent ManualPercent { get; set; }
		public int ManualPriceLevel { get; set; }

		/// <summary>
		/// Как вводится значение скидки для позиции стоимостью cost и его пределы
		/// </summary>
		public DiscManualInputValue GetInputValue(Money cost)
		{
			return new DiscManualInputValue(manualData, cost);
		}

		/// <summary>
		/// Сумма скидки позиции с ценой price и количеством count
		/// </summary>
		public Money GetDiscountSum(Money price, Quantity count)
		{
			Money cost = price * count;
			switch (ManualInputType)
			{
				case DiscountInputType.Percent:
					// The entered percent amount is divided by 10000, e.g. cost 250.00 with amount
					// 1500 gives 37.50, rounded half away from zero.
					return new Money(Math.Round(cost.DecimalAmount * ManualPercent.Amount / 10000m, MidpointRounding.AwayFromZero));
				case DiscountInputType.PriceLevel:
					// Unit price is cut by the level's percent and rounded, and the discount is
					// the old cost minus the new: price 100, count 2, level 10 gives 200 - 90*2 =
					// 20.
					foreach (DiscManualInputValue.PriceLevel level in GetInputValue(cost).PriceLevelValues)
						if (level.PriceLevelId == ManualPriceLevel)
							return cost - new Money(price.DecimalAmount - Math.Round(price.DecimalAmount * level.Percent / 100m, MidpointRounding.AwayFromZero)) * count;
					// An unknown price level gives no discount.
					return new Money(0);
				default:
					// A fixed amount is capped at the item cost.
					return ManualMoney < cost ? ManualMoney : cost;
			}
		}
	}
}
