using System.Collections.Generic;
using System.Xml;

namespace QuaneRen.MP2003.CashDesk.Globals
{
	/// <summary>
	/// Подсистемы кассы (элемент subsystems профиля кассы)
	/// </summary>
	public class CashSubsystems
	{
		private readonly XmlElement subsystems;
		private readonly List<CashProfile.Device> devices;

		public CashSubsystems(XmlElement subsystems, List<CashProfile.Device> devices)
		{
			this.subsystems = subsystems;
			this.devices = devices;
		}

		/// <summary>
		/// Устройства подсистемы (устройства ввода - клавиатура и подключённые как клавиатура)
		/// </summary>
		public List<CashProfile.Device> GetDevices(string subsystem)
		{
			return subsystem == QuaneRen.MP2003.Globals.CashDesk.Const.Subsystems.InputDevices ? devices : new List<CashProfile.Device>();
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
