namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Вид отчёта
	/// </summary>
	public enum ReportType
	{
		/// <summary>
		/// X-отчёт: итоги смены, смена не закрывается
		/// </summary>
		X,
		/// <summary>
		/// Z-отчёт за день: итоги смены, смена закрывается
		/// </summary>
		ZByDate,
		/// <summary>
		/// Отчёт по номерам Z-отчётов
		/// </summary>
		XByNumber,
		/// <summary>
		/// Отчёт сохранённых продаж смены
		/// </summary>
		XSavedSales,
		/// <summary>
		/// X-отчёт в разрезе товаров
		/// </summary>
		XByArticle,
		/// <summary>
		/// Параметры отчёта: диапазон номеров Z-отчётов
		/// </summary>
		ZReport,
		/// <summary>
		/// Параметры отчёта: диапазон дат
		/// </summary>
		SPI
	}
}
