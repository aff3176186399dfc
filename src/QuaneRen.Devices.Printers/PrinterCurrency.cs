namespace QuaneRen.Devices.Printers
{
	/// <summary>
	/// Валюта, в которой принтер принимает оплату (data/Currencies.xml)
	/// </summary>
	public class PrinterCurrency
	{
		/// <summary>
		/// Код валюты (0 - валюта не выбрана)
		/// </summary>
		public int Id { get; set; }
		/// <summary>
		/// Обозначение (RUB, USD ...)
		/// </summary>
		public string Code { get; set; }
		/// <summary>
		/// Full name of the currency; Code holds the short symbol.
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Курс: единиц базовой валюты за единицу этой валюты
		/// </summary>
		public decimal Rate { get; set; }
		/// <summary>
		/// Наименьшая купюра (монета)
		/// </summary>
		public decimal MinBanknote { get; set; }
		/// <summary>
		/// Знаков после запятой
		/// </summary>
		public int DecimalPlace { get; set; }
	}
}
