namespace QuaneRen.MP2003.Globals.CashDesk
{
	/// <summary>
	/// Вид оплаты чека
	/// </summary>
	public enum CashDeskPaymentType
	{
		/// <summary>Наличные</summary>
		Cash,
		/// <summary>Банковская карта (через банковский терминал)</summary>
		CreditCard,
		/// <summary>Процессинг</summary>
		Processing,
		/// <summary>Кредит</summary>
		Credit,
		/// <summary>Бонусы дисконтной карты</summary>
		Bonus,
		/// <summary>Нефискальная оплата</summary>
		NoFiscalSum,
		Ext1,
		Ext2,
		Ext3,
	}
}
