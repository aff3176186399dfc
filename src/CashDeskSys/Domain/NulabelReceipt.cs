using System.Xml;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Чек аннулирования закрытого чека продажи: все его позиции, оплата его видом оплаты
	/// </summary>
	public class NulabelReceipt : Receipt
	{
		private readonly string originalNumber;
		private readonly TxtBinInfo reason;

		/// <param name="original">документ Sell журнала</param>
		/// <param name="reason">причина аннулирования</param>
		public NulabelReceipt(XmlElement original, TxtBinInfo reason) : base(ReceiptType.Nulabel)
		{
			originalNumber = original.GetAttribute("number");
			this.reason = reason;
			IsOpened = true;
		}

		/// <summary>
		/// Номер аннулируемого чека
		/// </summary>
		public string OriginalNumber
		{
			get { return originalNumber; }
		}

		/// <summary>
		/// Причина аннулирования
		/// </summary>
		public TxtBinInfo Reason
		{
			get { return reason; }
		}

		/// <summary>
		/// Аннулируется всё количество каждой позиции
		/// </summary>
		public void SetMaxAllNulabelItems()
		{
			SetMaxAllRefundItems();
		}
	}
}
