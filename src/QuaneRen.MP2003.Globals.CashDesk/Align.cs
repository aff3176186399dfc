namespace QuaneRen.MP2003.Globals.CashDesk
{
	/// <summary>
	/// Выравнивание строки текста
	/// </summary>
	public enum Align
	{
		Left,
		Center,
		Right,
	}
}
