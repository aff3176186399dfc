namespace QuaneRen.MP2003.CashDesk.Globals
{
	public partial class CashProfile
	{
		public partial class CashParameters
		{
			/// <summary>
			/// Поиск чека для возврата за период: на сколько дней назад начинается период
			/// </summary>
			public int CountDayDefaultFindRefundByRangeDate
			{
				get { return Number("CountDayDefaultFindRefundByRangeDate", 7); }
			}
		}
	}
}
