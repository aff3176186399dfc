namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Ответ кассира на вопрос чека о непробитом платеже
	/// </summary>
	public enum PaymentQuestionAction
	{
		/// <summary>Чек напечатан</summary>
		OkPayment,
		/// <summary>Повторить печать чека</summary>
		RepeatPayment,
		/// <summary>Отменить оплату</summary>
		CancelPayment,
	}
}
