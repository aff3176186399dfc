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
		public Receipt NulabelReceipt { get; set; }

		/// <summary>
		/// Найденный авансовый чек (null - нет)
		/// </summary>
		public Receipt AvansReceipt { get; set; }
	}
}
