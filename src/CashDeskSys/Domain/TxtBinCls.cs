namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Класс справочного текста (причины операций)
	/// </summary>
	public enum TxtBinCls
	{
		None,
		RefundReason,
		CashIOReason,
		CancelOrderReason,
		NulabelReason,
	}
}
