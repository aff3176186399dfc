using System.Collections.Generic;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Чек, оформляемый по закрытому чеку (возврат): позиции закрытого чека и выбранное из них
	/// </summary>
	public partial class Receipt
	{
		private readonly List<OfflineReceiptItem> refundItems = new List<OfflineReceiptItem>();

		/// <summary>
		/// Позиции закрытого чека, из которых выбираются позиции этого чека
		/// </summary>
		public OfflineReceiptItem[] RefundReceiptItems
		{
			get { return refundItems.ToArray(); }
		}

		protected internal void AddRefundItem(OfflineReceiptItem item)
		{
			refundItems.Add(item);
		}

		/// <summary>
		/// Снять выбор со всех позиций вместе с отсканированными кодами маркировки
		/// </summary>
		public void ClearRefundItems()
		{
			foreach (OfflineReceiptItem item in refundItems)
			{
				item.ReceiptItem.Count = item.Count.EmptyQuantity;
				item.Si = null;
				item.Ukz = null;
			}
			RefreshRefundItems();
		}

		/// <summary>
		/// Выбрать все позиции целиком
		/// </summary>
		public void SetMaxAllRefundItems()
		{
			foreach (OfflineReceiptItem item in refundItems)
				item.ReceiptItem.Count = item.Count;
			RefreshRefundItems();
		}

		/// <summary>
		/// Позиции чека - выбранные позиции закрытого чека
		/// </summary>
		protected internal void RefreshRefundItems()
		{
			items.Clear();
			foreach (OfflineReceiptItem item in refundItems)
				if (!item.SelectedCount.IsEmpty)
					items.Add(item.ReceiptItem);
			OnStatusChanged();
		}
	}
}
