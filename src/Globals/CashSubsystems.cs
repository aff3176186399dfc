using System.Xml;

namespace QuaneRen.MP2003.CashDesk.Globals
{
	/// <summary>
	/// Подсистемы кассы (элемент subsystems профиля кассы)
	/// </summary>
	public class CashSubsystems
	{
		private readonly XmlElement subsystems;

		public CashSubsystems(XmlElement subsystems)
		{
			this.subsystems = subsystems;
		}

		/// <summary>
		/// Принтер отчётов (имя файла, в который печатаются дополнительные отчёты); пусто - нет
		/// </summary>
		public string ReportPrinter
		{
			get { return subsystems == null ? null : subsystems.GetAttribute("reportPrinter"); }
		}
	}
}
