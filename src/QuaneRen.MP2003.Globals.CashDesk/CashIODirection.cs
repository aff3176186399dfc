namespace QuaneRen.MP2003.Globals.CashDesk
{
	/// <summary>
	/// Направление движения наличных
	/// </summary>
	public enum CashIODirection
	{
		CASH_OUT = 0,
		CASH_IN = 1,
	}
}
