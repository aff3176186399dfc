using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using QuaneRen.Globals.Units;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Сведения о товаре для поиска товара (data/Articles.xml: shortName, minPrice, taxName, tax, offer)
	/// </summary>
	public partial class Article
	{
		public partial class Package
		{
			/// <summary>
			/// Единица упаковки (её название)
			/// </summary>
			public string UnitName { get { return PackName; } }
		}

		private Package pack;

		/// <summary>
		/// Выбранная упаковка (не выбрана - сам товар)
		/// </summary>
		public Package Pack
		{
			get { return pack ?? Unit; }
			set { pack = value; }
		}

		/// <summary>
		/// Товар для просмотра в упаковке со штрихкодом code (нет такой - сам товар); справочник не меняется
		/// </summary>
		public Article InPack(string code)
		{
			// The copy wraps the same catalogue element, so the catalogue itself is unchanged.
			// When no package has this barcode, pack stays null and Pack falls back to Unit.
			Article article = new Article(data);
			article.pack = article.Units.Find(u => u.BarCode == code);
			return article;
		}

		/// <summary>
		/// Краткое название ("" - нет)
		/// </summary>
		public string ShortArticleName { get { return Attribute("shortName"); } }

		/// <summary>
		/// Наименьшая цена продажи (0 - не ограничена)
		/// </summary>
		public Money MinPrice
		{
			// Parsed with the invariant culture, so "12.50" reads as 12.50 on any locale. A
			// missing attribute gives 0; a non-number throws.
			get { return new Money(Attribute("minPrice") == "" ? 0 : decimal.Parse(Attribute("minPrice"), CultureInfo.InvariantCulture)); }
		}

		/// <summary>
		/// Налог ("" - не указан)
		/// </summary>
		public string TaxName { get { return Attribute("taxName"); } }

		/// <summary>
		/// Ставка налога, %
		/// </summary>
		public decimal TaxRate
		{
			get { return Attribute("tax") == "" ? 0 : decimal.Parse(Attribute("tax"), CultureInfo.InvariantCulture); }
		}

		/// <summary>
		/// Акции на товар (элементы offer)
		/// </summary>
		public List<DiscValues> Offers
		{
			get
			{
				// A new list is built on every read, and only each offer's name is carried.
				List<DiscValues> offers = new List<DiscValues>();
				foreach (XmlElement offer in data.SelectNodes("offer"))
					offers.Add(new DiscValues("", "", offer.GetAttribute("name")));
				return offers;
			}
		}
	}
}
