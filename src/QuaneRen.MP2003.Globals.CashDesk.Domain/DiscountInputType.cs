namespace QuaneRen.MP2003.Globals.CashDesk.Domain
{
	/// <summary>
	/// Как вводится значение ручной скидки
	/// </summary>
	public enum DiscountInputType
	{
		/// <summary>
		/// Суммой
		/// </summary>
		Money,
		/// <summary>
		/// Суммой (скидка с выбором)
		/// </summary>
		Choice,
		/// <summary>
		/// Суммой (расширенная)
		/// </summary>
		MoneyExtended,
		/// <summary>
		/// Процентом
		/// </summary>
		Percent,
		/// <summary>
		/// Ценовым уровнем
		/// </summary>
		PriceLevel,
	}
}
