/*
 * Each property re-reads CashProfile.xml from disk and wraps a fresh child element, so file edits
 * show on the next access.
 */
using System.Xml;

namespace QuaneRen.MP2003.CashDesk.Globals
{
	public partial class CashProfile
	{
		/// <summary>
		/// Возможности фискального принтера
		/// </summary>
		public PrinterFeatures PrinterFeatures
		{
			get { return new PrinterFeatures((XmlElement)LoadData("CashProfile.xml").SelectSingleNode("printer")); }
		}

		/// <summary>
		/// Подсистемы кассы
		/// </summary>
		public CashSubsystems Subsystems
		{
			get { return new CashSubsystems((XmlElement)LoadData("CashProfile.xml").SelectSingleNode("subsystems"), Devices); }
		}
	}
}
