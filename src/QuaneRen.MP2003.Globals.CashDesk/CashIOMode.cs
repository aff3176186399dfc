using System;

namespace QuaneRen.MP2003.Globals.CashDesk
{
	/// <summary>
	/// Режим экрана внесения и изъятия: какие действия доступны
	/// </summary>
	[Flags]
	public enum CashIOMode
	{
		CashOut = 1,
		Cancel = 2,
		CashIn = 4,
		/// <summary>
		/// Показать сумму в денежном ящике
		/// </summary>
		ShowSum = 8,
		ONLY_CASH_OUT = CashOut,
		ONLY_CANCEL = Cancel,
		ONLY_CASH_IN = CashIn,
		KEEP_VALUE = ShowSum,
	}
}
