using System.Collections.Generic;
using System.Drawing;
using System.Xml;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.Globals.SyncConst;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	public partial class Article
	{
		public partial class Package
		{
			/// <summary>
			/// Строковое свойство упаковки: её описание (атрибут description справочника; "" - нет)
			/// </summary>
			public string GetStringProperty(StrProperty.PropertyKey key)
			{
				return data.GetAttribute("description");
			}

			/// <summary>
			/// Картинка упаковки (в справочнике картинок нет)
			/// </summary>
			public Image GetImage(BinaryProperty.PropertyKey key)
			{
				return null;
			}

			/// <summary>
			/// Цена во второй валюте (второй валюты у кассы нет)
			/// </summary>
			public Money PriceAdditionalCurrency { get { return new Money(0); } }

			/// <summary>
			/// Маркированная упаковка (атрибут справочника mark): нужен код СИ, УКЗ или любой из них
			/// </summary>
			public bool NeedSiEnter { get { return data.GetAttribute("mark") == "si"; } }
			public bool NeedUkzEnter { get { return data.GetAttribute("mark") == "ukz"; } }
			public bool NeedSiOrUkzEnter { get { return data.GetAttribute("mark") == "si-or-ukz"; } }
		}

		private List<Package> units;
		private Package unit;

		/// <summary>
		/// Товар в одной из своих упаковок
		/// </summary>
		private Article(Article article, Package unit) : this(article.UnitData(unit))
		{
			this.unit = unit;
		}

		/// <summary>
		/// Данные товара в упаковке: её цена и штрихкод вместо цены и штрихкода товара
		/// </summary>
		private XmlElement UnitData(Package unit)
		{
			XmlElement unitData = (XmlElement)data.CloneNode(false);
			if (Price != null)
				unitData.SetAttribute("price", unit.Price.DecimalAmount.ToString());
			unitData.SetAttribute("barcode", unit.BarCode);
			return unitData;
		}

		/// <summary>
		/// Упаковки, в которых продаётся товар: сам товар (код упаковки - код товара) и его упаковки
		/// </summary>
		public List<Package> Units
		{
			get
			{
				if (units == null)
				{
					XmlElement self = data.OwnerDocument.CreateElement("package");
					self.SetAttribute("id", ArticleCode);
					self.SetAttribute("name", UnitName);
					self.SetAttribute("count", "1");
					self.SetAttribute("price", Attribute("price") == "" ? "0" : Attribute("price"));
					self.SetAttribute("barcode", BarCode);
					self.SetAttribute("mark", Attribute("mark"));
					units = new List<Package>();
					units.Add(new Package(self));
					units.AddRange(packages);
				}
				return units;
			}
		}

		/// <summary>
		/// Товар в упаковке с данным кодом
		/// </summary>
		public Article InUnit(Package package)
		{
			return new Article(this, package);
		}

		/// <summary>
		/// Упаковка товара, выбранного в одной из упаковок
		/// </summary>
		public Package Unit { get { return unit ?? Units[0]; } }

		public string PackName { get { return Unit.PackName; } }

		/// <summary>
		/// Цена во второй валюте (второй валюты у кассы нет)
		/// </summary>
		public Money PriceAdditionalCurrency { get { return new Money(0); } }
	}
}
