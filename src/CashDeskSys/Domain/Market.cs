namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Чеки кассы вне слотов продажи: возврат, аннулирование, авансовый чек
	/// </summary>
	public partial class Market
	{
		/// <summary>
		/// Чек возврата (null - возврата нет)
		/// </summary>
		public RefundReceipt RefundReceipt { get; set; }

		/// <summary>
		/// Чек аннулирования (null - аннулирования нет)
		/// </summary>
		public NulabelReceipt NulabelReceipt { get; set; }

		/// <summary>
		/// Найденный авансовый чек (null - нет)
		/// </summary>
		public AvansReceipt AvansReceipt { get; set; }
	}
}
