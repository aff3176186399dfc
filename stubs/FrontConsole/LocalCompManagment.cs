// Stand-in for the FrontConsole device-control library: window management on the local computer.
using System.Windows.Forms;

namespace FrontConsole.DeviceControl
{
	/// <summary>
	/// Управление окнами программы на кассовом компьютере
	/// </summary>
	public static class LocalCompManagment
	{
		/// <summary>
		/// Вывести окно программы на передний план
		/// </summary>
		public static void ActivateApplication(Form form)
		{
			form.BringToFront();
			form.Activate();
		}
	}
}
