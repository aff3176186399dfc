namespace QuaneRen.MP2003.Globals.CashDesk
{
	/// <summary>
	/// Общие константы и проверки кассы
	/// </summary>
	public static class Const
	{
		/// <summary>
		/// Подсистемы профиля кассы
		/// </summary>
		public static class Subsystems
		{
			public const string InputDevices = "InputDevices";
		}

		/// <summary>
		/// Строка - целое число, помещающееся в int
		/// </summary>
		public static bool IsInteger(string value)
		{
			int result;
			return int.TryParse(value, out result);
		}
	}
}
