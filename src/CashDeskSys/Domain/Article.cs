using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using QuaneRen.Globals.Units;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Товар справочника (data/Articles.xml)
	/// </summary>
	public partial class Article
	{
		/// <summary>
		/// Упаковка товара: своё количество единиц, цена и штрихкод
		/// </summary>
		public partial class Package
		{
			private readonly XmlElement data;

			public Package(XmlElement data)
			{
				this.data = data;
			}

			/// <summary>
			/// A missing or non-numeric id or count throws on every read.
			/// </summary>
			public int PackId { get { return int.Parse(data.GetAttribute("id")); } }
			public string PackName { get { return data.GetAttribute("name"); } }
			public string BarCode { get { return data.GetAttribute("barcode"); } }
			/// <summary>
			/// Количество единиц товара в упаковке
			/// </summary>
			public int UnitCount { get { return int.Parse(data.GetAttribute("count")); } }
			public Money Price { get { return new Money(decimal.Parse(data.GetAttribute("price"), CultureInfo.InvariantCulture)); } }
		}

		private readonly XmlElement data;
		private readonly List<Package> packages = new List<Package>();

		public Article(XmlElement data)
		{
			this.data = data;
			// The package list is read once here. All other attributes are read live from the
			// element on each access.
			foreach (XmlElement package in data.SelectNodes("package"))
				packages.Add(new Package(package));
		}

		/// <summary>
		/// Значение атрибута товара из справочника ("" - нет)
		/// </summary>
		protected string Attribute(string name)
		{
			return data.GetAttribute(name);
		}

		public string ArticleCode { get { return Attribute("code"); } }
		public string ArticleName { get { return Attribute("name"); } }
		public string BarCode { get { return Attribute("barcode"); } }
		public string UnitName { get { return Attribute("unit"); } }
		public int GroupId { get { return int.Parse(Attribute("group")); } }

		/// <summary>
		/// Цена за единицу (null - цена вводится при продаже)
		/// </summary>
		public Money Price
		{
			// A missing price attribute on the article gives null even when the selected package
			// has a price. Otherwise the value comes from Pack, not from the article attribute.
			get { return Attribute("price") == "" ? null : Pack.Price; }
		}

		/// <summary>
		/// Весовой товар: количество в тысячных долях
		/// </summary>
		public bool IsWeight { get { return Attribute("weight") == "true"; } }

		public List<Package> Packages { get { return packages; } }
	}
}
