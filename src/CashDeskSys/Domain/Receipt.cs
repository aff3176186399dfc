using System;
using System.Collections.Generic;

using QuaneRen.Globals.Units;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Чек: позиции, суммы и состояние
	/// </summary>
	public partial class Receipt
	{
		/// <summary>
		/// Вид чека
		/// </summary>
		public enum ReceiptType
		{
			Sell,
			Refund,
			Nulabel,
			Prepayment,
			CashIn,
		}

		public delegate void StatusChangedEventHandler(object sender, EventArgs e);

		/// <summary>
		/// Изменились позиции, суммы или состояние чека
		/// </summary>
		public event StatusChangedEventHandler StatusChanged;

		private readonly ReceiptType type;
		private readonly List<ReceiptItem> items = new List<ReceiptItem>();

		public Receipt(ReceiptType type)
		{
			this.type = type;
		}

		public ReceiptType Type
		{
			get { return type; }
		}

		/// <summary>
		/// Позиции чека, включая отменённые
		/// </summary>
		public ReceiptItem[] ReceiptItems
		{
			get { return items.ToArray(); }
		}

		/// <summary>
		/// Позиции чека для изменения доменом
		/// </summary>
		protected internal List<ReceiptItem> Items
		{
			get { return items; }
		}

		/// <summary>
		/// Сумма чека: стоимость неотменённых позиций с учётом скидок
		/// </summary>
		public Money ReceiptSum
		{
			get
			{
				Money sum = new Money(0);
				foreach (ReceiptItem item in items)
					if (!item.IsCancel)
						sum += item.Cost;
				return sum;
			}
		}

		/// <summary>
		/// В чеке нет ни одной позиции
		/// </summary>
		public bool IsClear
		{
			get { return items.Count == 0; }
		}

		/// <summary>
		/// Сообщить об изменении чека
		/// </summary>
		protected internal void OnStatusChanged()
		{
			if (StatusChanged != null)
				StatusChanged(this, EventArgs.Empty);
		}
	}
}
