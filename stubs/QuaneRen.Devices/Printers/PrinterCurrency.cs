// Stand-in for the QuaneRen device library's printer currency: a currency the fiscal printer takes
// (code, exchange rate, smallest banknote or coin, decimal places).
namespace QuaneRen.Devices.Printers
{
	/// <summary>
	/// Валюта фискального принтера
	/// </summary>
	public class PrinterCurrency
	{
		/// <summary>
		/// Цифровой код валюты (0 - валюта не задана)
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Буквенный код валюты
		/// </summary>
		public string Code { get; set; }

		/// <summary>
		/// Курс: сколько единиц базовой валюты стоит единица этой валюты
		/// </summary>
		public decimal Rate { get; set; }

		/// <summary>
		/// Наименьшая купюра или монета
		/// </summary>
		public decimal MinBanknote { get; set; }

		/// <summary>
		/// Число знаков после запятой
		/// </summary>
		public int DecimalPlace { get; set; }
	}
}
