/*
 * A receipt line: keeps its receipt, catalogue article, unit price and quantity, and exposes the
 * article's code, name and barcode; its cost is price times quantity.
 */
using QuaneRen.Globals.Units;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	public partial class Receipt
	{
		/// <summary>
		/// Позиция чека
		/// </summary>
		public partial class ReceiptItem
		{
			private readonly Receipt receipt;
			private readonly Article article;

			public ReceiptItem(Receipt receipt, Article article, Money price, Quantity count)
			{
				this.receipt = receipt;
				this.article = article;
				Price = price;
				Count = count;
			}

			public Receipt Receipt { get { return receipt; } }
			public Article Article { get { return article; } }

			/// <summary>
			/// The article's code is a string and is parsed on every read, so a code that is not a
			/// plain integer throws FormatException here.
			/// </summary>
			public int ArticleCode { get { return int.Parse(article.ArticleCode); } }
			public string ArticleName { get { return article.ArticleName; } }
			public string BarCode { get { return article.BarCode; } }
			public string UnitName { get { return CurrentPackage.PackName; } }

			/// <summary>
			/// Цена за единицу
			/// </summary>
			public Money Price { get; protected internal set; }

			public Quantity Count { get; protected internal set; }

			/// <summary>
			/// Стоимость позиции
			/// </summary>
			public Money TotalCost
			{
				get { return Price * Count; }
			}

			public bool IsCancel { get; protected internal set; }
		}
	}
}
