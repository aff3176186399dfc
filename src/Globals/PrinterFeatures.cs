using System.Xml;

namespace QuaneRen.MP2003.CashDesk.Globals
{
	/// <summary>
	/// Возможности фискального принтера (элемент printer профиля кассы)
	/// </summary>
	public class PrinterFeatures
	{
		private readonly XmlElement printer;

		public PrinterFeatures(XmlElement printer)
		{
			this.printer = printer;
		}

		/// <summary>
		/// Принтер печатает отчёт сохранённых продаж
		/// </summary>
		public bool PrintSavedSalesReport
		{
			get { return printer != null && printer.GetAttribute("savedSalesReport") == "true"; }
		}

		/// <summary>
		/// Принтер даёт свою форму отчётов пользователя
		/// </summary>
		public bool UserReports
		{
			get { return printer != null && printer.GetAttribute("userReports") == "true"; }
		}
	}
}
