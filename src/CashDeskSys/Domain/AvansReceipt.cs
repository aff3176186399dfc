using System.Collections.Generic;
using System.Xml;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Найденный авансовый чек: его позиции можно выдать в оплаченном и ещё не выданном количестве;
	/// выбранные к выдаче - позиции этого чека
	/// </summary>
	public class AvansReceipt : Receipt
	{
		private readonly XmlElement document;
		private readonly List<XmlElement> itemData = new List<XmlElement>();

		/// <param name="document">документ Avans журнала</param>
		public AvansReceipt(XmlElement document) : base(ReceiptType.Prepayment)
		{
			this.document = document;
			IsOpened = true;
		}

		/// <summary>
		/// Документ авансового чека в журнале
		/// </summary>
		public XmlElement Document
		{
			get { return document; }
		}

		/// <summary>
		/// Позиция авансового чека и её элемент item в журнале
		/// </summary>
		protected internal void AddAvansItem(OfflineReceiptItem item, XmlElement data)
		{
			AddRefundItem(item);
			itemData.Add(data);
		}

		/// <summary>
		/// Выбранное выдано: атрибут out позиций журнала - выданное количество
		/// </summary>
		protected internal void WriteAvansOut()
		{
			OfflineReceiptItem[] items = RefundReceiptItems;
			for (int i = 0; i < items.Length; i++)
				if (!items[i].SelectedCount.IsEmpty)
					itemData[i].SetAttribute("out", (items[i].AvansOutCount.Amount + items[i].SelectedCount.Amount).ToString());
		}
	}
}
