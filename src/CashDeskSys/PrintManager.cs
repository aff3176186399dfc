using QuaneRen.Devices.Printers;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys
{
	/// <summary>
	/// Принтеры кассы
	/// </summary>
	public class PrintManager
	{
		/// <summary>
		/// Основной (фискальный) принтер
		/// </summary>
		public TextFiscalPrinter PrimaryPrinter
		{
			get { return CashDeskDomainService.GetUniqueInstance().Printer; }
		}
	}
}
