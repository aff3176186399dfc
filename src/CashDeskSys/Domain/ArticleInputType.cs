namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Как введён товар: чем является переданный код
	/// </summary>
	public enum ArticleInputType
	{
		/// <summary>
		/// Код упаковки, выбранной кассиром
		/// </summary>
		FindInDbByCode,
		/// <summary>
		/// Код упаковки найденного по названию товара: выбирается одна из его упаковок
		/// </summary>
		FreeSearch,
		/// <summary>
		/// Код упаковки
		/// </summary>
		PackageId,
		/// <summary>
		/// Штрихкод
		/// </summary>
		BarCode,
		/// <summary>
		/// Код упаковки блюда, выбранного кнопкой меню ресторана
		/// </summary>
		Scanner,
	}
}
