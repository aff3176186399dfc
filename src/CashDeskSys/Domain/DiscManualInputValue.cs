using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.Globals.CashDesk.Domain;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Ввод значения ручной скидки: как вводится и в каких пределах (data/Discounts.xml)
	/// </summary>
	public class DiscManualInputValue
	{
		/// <summary>
		/// Ценовой уровень: цена меньше цены справочника на свой процент
		/// </summary>
		public class PriceLevel
		{
			private readonly XmlElement data;

			public PriceLevel(XmlElement data)
			{
				this.data = data;
			}

			/// <summary>
			/// int.Parse uses the current culture and throws on a missing or non-numeric id.
			/// </summary>
			public int PriceLevelId { get { return int.Parse(data.GetAttribute("id")); } }
			public string PriceLevelName { get { return data.GetAttribute("name"); } }

			/// <summary>
			/// На сколько процентов цена уровня меньше цены справочника
			/// </summary>
			public decimal Percent { get { return decimal.Parse(data.GetAttribute("percent"), CultureInfo.InvariantCulture); } }
		}

		private readonly XmlElement data;
		private readonly Money cost;

		/// <param name="data">скидка из data/Discounts.xml</param>
		/// <param name="cost">стоимость позиции: скидка суммой не больше её</param>
		public DiscManualInputValue(XmlElement data, Money cost)
		{
			this.data = data;
			this.cost = cost;
		}

		public DiscountInputType InputType
		{
			// Enum.Parse is case-sensitive and throws on an empty or unknown "type".
			get { return (DiscountInputType)Enum.Parse(typeof(DiscountInputType), data.GetAttribute("type")); }
		}

		/// <summary>
		/// Наибольшая скидка суммой: предел скидки, но не больше стоимости позиции
		/// </summary>
		public Money MaxMoney
		{
			get
			{
				// With no maxMoney limit, the item cost itself is the ceiling.
				if (data.GetAttribute("maxMoney") == "")
					return cost;
				Money max = new Money(decimal.Parse(data.GetAttribute("maxMoney"), CultureInfo.InvariantCulture));
				// Takes the smaller of the limit and the cost. Example: maxMoney 500 with cost 300
				// gives 300.
				return max < cost ? max : cost;
			}
		}

		/// <summary>
		/// Наибольший процент скидки (без предела - 100%)
		/// </summary>
		public Percent MaxPercent
		{
			get
			{
				string max = data.GetAttribute("maxPercent");
				// Percent is held in hundredths, so an empty attribute gives 10000 (100%). "12.5"
				// gives 1250. The cast truncates finer digits: "12.345" gives 1234.
				return new Percent(max == "" ? 10000 : (int)(decimal.Parse(max, CultureInfo.InvariantCulture) * 100));
			}
		}

		public PriceLevel[] PriceLevelValues
		{
			get
			{
				List<PriceLevel> levels = new List<PriceLevel>();
				// Levels come back in document order.
				foreach (XmlElement level in data.SelectNodes("level"))
					levels.Add(new PriceLevel(level));
				return levels.ToArray();
			}
		}
	}
}
