namespace QuaneRen.MP2003.CashDesk.Globals
{
	/// <summary>
	/// Имена заголовков колонок списков (GuiStrings.resx)
	/// </summary>
	public static class ListTitles
	{
		public const string Articul = "Articul";
	}
}
