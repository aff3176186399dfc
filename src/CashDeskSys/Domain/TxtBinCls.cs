namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Вид справочного текста (причины операций)
	/// </summary>
	public enum TxtBinCls
	{
		None,
		RefundReason,
		CashIOReason,
	}
}
