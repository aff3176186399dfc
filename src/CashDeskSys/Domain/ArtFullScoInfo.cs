using System.Drawing;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Товар для сенсорного выбора по группам: с названием упаковки и картинкой
	/// </summary>
	public class ArtFullScoInfo : ArtInfo
	{
		public ArtFullScoInfo(Article article, Article.Package package) : base(article, package)
		{
		}

		/// <summary>
		/// Название товара с названием упаковки (упаковка самого товара не называется)
		/// </summary>
		public string ArticleName { get { return IsArticleItself ? ArtName : ArtName + ", " + Package.PackName; } }

		/// <summary>
		/// Картинка товара (в справочнике картинок нет)
		/// </summary>
		public Image ArtImage { get { return null; } }
	}
}
