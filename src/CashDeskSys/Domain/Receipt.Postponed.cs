/*
 * Builds a new Receipt of the same type from this one, so a postponed receipt can be loaded and
 * edited while the stored one keeps its state. Items are rebuilt for the copy, while the discount
 * card and environment values are assigned as they are.
 */
using System;
using System.Collections.Generic;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Копия чека: отложенный чек загружается копией, а сам остаётся таким, каким его отложили
	/// </summary>
	public partial class Receipt
	{
		public Receipt Copy()
		{
			Receipt copy = new Receipt(type);
			foreach (ReceiptItem item in items)
			{
				// Each item is rebuilt with the copy as its owner, so later status changes reach
				// the copy rather than the postponed receipt.
				ReceiptItem itemCopy = new ReceiptItem(copy, item.Article, item.Price, item.Count);
				itemCopy.SetPackage(item.CurrentPackage);
				itemCopy.IsCancel = item.IsCancel;
				itemCopy.SetManualDiscount(item.ManualDiscount);
				itemCopy.OnlineParameters = item.OnlineParameters;
				itemCopy.Si = item.Si;
				itemCopy.Ukz = item.Ukz;
				itemCopy.SerialNumber = item.SerialNumber;
				itemCopy.PartyNumber = item.PartyNumber;
				copy.items.Add(itemCopy);
			}
			copy.IsOpened = IsOpened;
			// The last item becomes current, or null when the receipt has no items.
			copy.CurrentReceiptItem = copy.items.Count > 0 ? copy.items[copy.items.Count - 1] : null;
			copy.ReceiptDiscount = ReceiptDiscount;
			copy.IsAvans = IsAvans;
			foreach (KeyValuePair<Guid, object> data in receiptEnvironment)
				copy.receiptEnvironment[data.Key] = data.Value;
			return copy;
		}
	}
}
