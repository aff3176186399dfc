namespace QuaneRen.MP2003.CashDesk.CashDeskSys
{
	/// <summary>
	/// Ключи сведений о событии кассы
	/// </summary>
	public enum CashDeskEventInfo
	{
		FORM_NAME,
		EXTRA_DATA,
		CurrentReceipt,
		ErrMsg,
		CancelReason,
	}
}
