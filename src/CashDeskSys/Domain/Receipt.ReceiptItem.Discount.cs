using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.Globals.OnlineArticleServices;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	public partial class Receipt
	{
		public partial class ReceiptItem
		{
			/// <summary>
			/// Ручная скидка позиции (null - нет)
			/// </summary>
			public DiscValues ManualDiscount { get; private set; }

			/// <summary>
			/// Сумма скидки позиции
			/// </summary>
			public Money TotalDiscountSum
			{
				get { return ManualDiscount == null ? new Money(0) : ManualDiscount.GetDiscountSum(Price, Count); }
			}

			internal void SetManualDiscount(DiscValues discount)
			{
				ManualDiscount = discount;
				receipt.OnStatusChanged();
			}

			public void CancelManualDiscount()
			{
				SetManualDiscount(null);
			}

			/// <summary>
			/// Параметры продажи онлайн-товара, введённые кассиром (null - товар не онлайн)
			/// </summary>
			public OnlineArticleTransactionParameter[] OnlineParameters { get; internal set; }
		}
	}
}
