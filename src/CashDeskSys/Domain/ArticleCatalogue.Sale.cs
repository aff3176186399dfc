using System.Collections.Generic;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	public partial class ArticleCatalogue
	{
		/// <summary>
		/// Товар в упаковке с данным кодом (код упаковки товара - его код); null - нет такой
		/// </summary>
		public Article FindUnit(string packId)
		{
			foreach (Article article in articles)
				foreach (Article.Package unit in article.Units)
					if (unit.PackId.ToString() == packId)
						return article.InUnit(unit);
			return null;
		}

		/// <summary>
		/// Товары, которые может означать введённый код: штрихкод - одна упаковка,
		/// код товара - все его упаковки
		/// </summary>
		public List<Article> FindUnits(string code)
		{
			List<Article> found = new List<Article>();
			foreach (Article article in articles)
				foreach (Article.Package unit in article.Units)
					if (unit.BarCode == code)
						found.Add(article.InUnit(unit));
			if (found.Count == 0)
			{
				Article article = articles.Find(a => a.ArticleCode == code);
				if (article != null)
					foreach (Article.Package unit in article.Units)
						found.Add(article.InUnit(unit));
			}
			return found;
		}

		/// <summary>
		/// Товар справочника по коду
		/// </summary>
		public Article FindArticle(string code)
		{
			return articles.Find(a => a.ArticleCode == code);
		}
	}
}
