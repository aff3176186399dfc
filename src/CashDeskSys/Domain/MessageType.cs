namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Вид сообщения кассиру
	/// </summary>
	public enum MessageType
	{
		Message,
		Information,
		Attention,
		Warning,
		Error,
		ERROR = Error,
		Question,
		YesNoQuestion,
	}
}
