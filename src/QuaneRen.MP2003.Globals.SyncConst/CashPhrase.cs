namespace QuaneRen.MP2003.Globals.SyncConst
{
	/// <summary>
	/// Номера фраз кассы (тексты в GuiStrings.resx)
	/// </summary>
	public static class CashPhrase
	{
		/// <summary>
		/// "да" (карта платёжная)
		/// </summary>
		public const int m2742 = 2742;
		/// <summary>
		/// "нет" (карта не платёжная)
		/// </summary>
		public const int m2743 = 2743;
		/// <summary>
		/// Подпись названия товара
		/// </summary>
		public const int m2782 = 2782;
		/// <summary>
		/// Подпись имени клиента
		/// </summary>
		public const int m2783 = 2783;
		/// <summary>
		/// Подпись названия купона
		/// </summary>
		public const int m2784 = 2784;
		/// <summary>
		/// "Цена"
		/// </summary>
		public const int m2785 = 2785;
		/// <summary>
		/// "Код"
		/// </summary>
		public const int m2786 = 2786;
		/// <summary>
		/// Цена в дополнительной валюте
		/// </summary>
		public const int m2905 = 2905;
	}
}
