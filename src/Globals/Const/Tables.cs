namespace QuaneRen.MP2003.CashDesk.Globals.Const
{
	/// <summary>
	/// Имена таблиц и колонок данных экранов
	/// </summary>
	public static class Tables
	{
		/// <summary>
		/// Таблица поиска товара: одна строка на упаковку товара
		/// </summary>
		public static class FindArt
		{
			public const string TableName = "FINDART";
			public const string PackId = "PACKID";
			public const string ArtCode = "ARTCODE";
			public const string ArtName = "ARTNAME";
			public const string PackName = "PACKNAME";
			public const string PackPrice = "PACKPRICE";
			public const string PackPriceAdditionalCurrency = "PACKPRICEADDCUR";
		}
	}
}
