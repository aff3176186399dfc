using QuaneRen.Globals.Units;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	public partial class Receipt
	{
		/// <summary>
		/// Позиция закрытого чека, по которому оформляется новый чек (возврат): сколько можно взять
		/// и сколько выбрано. Выбранное количество - позиция нового чека по цене Price
		/// </summary>
		public partial class OfflineReceiptItem
		{
			private readonly Receipt receipt;
			private readonly ReceiptItem item;
			private readonly Quantity count;

			public OfflineReceiptItem(Receipt receipt, Article article, Money price, Quantity count)
			{
				this.receipt = receipt;
				this.count = count;
				item = new ReceiptItem(receipt, article, price, count.EmptyQuantity);
				AvansOutCount = count.EmptyQuantity;
			}

			/// <summary>
			/// Позиция нового чека (её количество - выбранное)
			/// </summary>
			public ReceiptItem ReceiptItem { get { return item; } }

			public string ArticleName { get { return item.ArticleName; } }
			public int ArticleCode { get { return item.ArticleCode; } }
			public string BarCode { get { return item.BarCode; } }
			public string UnitName { get { return item.UnitName; } }

			/// <summary>
			/// Цена за единицу в новом чеке (сначала - цена в закрытом чеке)
			/// </summary>
			public Money Price
			{
				get { return item.Price; }
				set
				{
					item.Price = value;
					receipt.RefreshRefundItems();
				}
			}

			/// <summary>
			/// Сколько можно взять в новый чек
			/// </summary>
			public Quantity Count { get { return count; } }

			/// <summary>
			/// Сколько выбрано (пустое - позиция не выбрана)
			/// </summary>
			public Quantity SelectedCount
			{
				get { return item.Count; }
				set
				{
					item.Count = value;
					receipt.RefreshRefundItems();
				}
			}

			/// <summary>
			/// Стоимость выбранного количества
			/// </summary>
			public Money TotalCost { get { return item.TotalCost; } }

			/// <summary>
			/// Количество, выданное по авансу (пустое - не выдавалось)
			/// </summary>
			public Quantity AvansOutCount { get; protected internal set; }

			#region Discounts, marking
			public Money TotalDiscountSum { get { return item.TotalDiscountSum; } }

			public void CancelDiscount()
			{
				item.CancelManualDiscount();
			}

			public string IsMarkView { get { return item.IsMarkView; } }
			public bool IsNeedSi { get { return item.NeedSiEnter; } }
			public bool IsNeedUkz { get { return item.NeedUkzEnter; } }
			public bool IsNeedSiOrUkz { get { return item.NeedSiOrUkzEnter; } }
			public string Gtin { get { return item.Gtin; } }

			public string Si
			{
				get { return item.Si; }
				set { item.Si = value; }
			}

			public string Ukz
			{
				get { return item.Ukz; }
				set { item.Ukz = value; }
			}
			#endregion
		}
	}
}
