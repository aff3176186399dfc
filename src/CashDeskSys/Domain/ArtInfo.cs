using QuaneRen.Globals.Units;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Товар в одной упаковке для выбора кассиром
	/// </summary>
	public partial class ArtInfo
	{
		private readonly Article article;
		private readonly Article.Package package;

		public ArtInfo(Article article, Article.Package package)
		{
			this.article = article;
			this.package = package;
		}

		/// <summary>
		/// Упаковка (для основной единицы товара - его код)
		/// </summary>
		public int PackId { get { return package.PackId; } }
		public string ArtName { get { return article.ArticleName; } }
		/// <summary>
		/// Цена упаковки (0 - цена вводится при продаже)
		/// </summary>
		public Money Price { get { return package.Price; } }
		protected Article.Package Package { get { return package; } }

		/// <summary>
		/// Упаковка - сам товар (основная единица)
		/// </summary>
		protected bool IsArticleItself { get { return package.PackId.ToString() == article.ArticleCode; } }
	}
}
