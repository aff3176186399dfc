namespace QuaneRen.Devices.BankTerminals
{
	/// <summary>
	/// Операция банковского терминала
	/// </summary>
	public enum TransactionType
	{
		/// <summary>Оплата</summary>
		Purchase,
		/// <summary>Возврат</summary>
		Refund,
		/// <summary>Отмена операции</summary>
		Reversal,
		/// <summary>Сверка итогов</summary>
		CashBalance,
		/// <summary>Оплата по коду авторизации</summary>
		Approval,
		Sberbank_Payment,
		Sberbank_Return,
		Sberbank_Cancel,
		Sberbank_EndDay,
		Alfabank_Payment,
		Alfabank_Cancel,
		Alfabank_LastOp,
		Sberbank_ServiceWork,
		Sberbank_BalancesQuery,
	}
}
