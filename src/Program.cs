using System;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals;

namespace QuaneRen.MP2003.CashDesk
{
	/// <summary>
	/// Запуск кассы
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			CashProfile.GetUniqueInstance();
			DeviceManager.GetUniqueInstance();
			CashDeskDomainService.GetUniqueInstance();
			Application.Run(new MainForm());
		}
	}
}
