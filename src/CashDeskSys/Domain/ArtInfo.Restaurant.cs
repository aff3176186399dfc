using System.Drawing;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	public partial class ArtInfo
	{
		public string ArticleName { get { return article.ArticleName; } }

		/// <summary>
		/// Картинка блюда (в справочнике картинок нет)
		/// </summary>
		public Image ArtImage { get { return null; } }
	}
}
