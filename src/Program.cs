/*
 * Starts the cash desk: sets the thread's culture, creates the profile, device manager and domain
 * service singletons in turn, then runs the main form's message loop.
 */
using System;
using System.Globalization;
using System.Threading;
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
			// The invariant culture is read-only, so a clone is edited instead.
			CultureInfo culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			culture.NumberFormat.CurrencySymbol = "р.";
			// Pattern 3 puts the symbol after the amount with a space, e.g. "12.50 р.".
			culture.NumberFormat.CurrencyPositivePattern = 3;
			Thread.CurrentThread.CurrentCulture = culture;
			CashProfile.GetUniqueInstance();
			DeviceManager.GetUniqueInstance();
			CashDeskDomainService.GetUniqueInstance();
			Application.Run(new MainForm());
		}
	}
}
