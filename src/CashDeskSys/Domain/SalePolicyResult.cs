namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Можно ли добавить позицию в чек по правилам продажи
	/// </summary>
	public class SalePolicyResult
	{
		public bool Result { get; set; }
		public bool IsShowErrorMessage { get; set; }
		public bool IsQuestion { get; set; }
		public bool IsContinue { get; set; }
		public string Message { get; set; }
		public string SalePolicyName { get; set; }
	}
}
