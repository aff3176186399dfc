using System.Collections.Generic;
using System.Xml;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Справочник товаров и групп (data/Articles.xml)
	/// </summary>
	public partial class ArticleCatalogue
	{
		private readonly List<Article> articles = new List<Article>();
		private readonly XmlElement data;

		public ArticleCatalogue(XmlElement data)
		{
			this.data = data;
			foreach (XmlElement article in data.SelectNodes("article"))
				articles.Add(new Article(article));
		}

		public List<Article> Articles { get { return articles; } }

		/// <summary>
		/// Группы товаров: элементы group с атрибутами id, name, parent (0 - корень)
		/// </summary>
		public XmlNodeList Groups { get { return data.SelectNodes("group"); } }

		/// <summary>
		/// Товар по коду или штрихкоду (товара или его упаковки); null - нет такого
		/// </summary>
		public Article Find(string code)
		{
			return articles.Find(a => a.ArticleCode == code || a.BarCode == code
				|| a.Packages.Exists(p => p.BarCode == code));
		}

		/// <summary>
		/// Товары, в названии которых есть строка (без учёта регистра)
		/// </summary>
		public List<Article> FindByName(string namePart)
		{
			string part = namePart.ToUpperInvariant();
			return articles.FindAll(a => a.ArticleName.ToUpperInvariant().Contains(part));
		}
	}
}
