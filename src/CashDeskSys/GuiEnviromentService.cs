/*
 * Holds the tray-hidden flag in a static field. HideInTrayChanged is raised with a null sender
 * only when the value actually changes.
 */
using System;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys
{
	/// <summary>
	/// Состояние окна кассы: свёрнута ли касса в трей
	/// </summary>
	public static class GuiEnviromentService
	{
		private static bool hideInTray;

		public static event EventHandler<HideInTrayChangedEventArgs> HideInTrayChanged;

		public static bool HideInTray
		{
			get { return hideInTray; }
			set
			{
				if (hideInTray == value)
					return;
				hideInTray = value;
				if (HideInTrayChanged != null)
					HideInTrayChanged(null, new HideInTrayChangedEventArgs());
			}
		}
	}

}
