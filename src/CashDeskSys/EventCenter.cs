using System;
using System.Collections;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys
{
	/// <summary>
	/// Центр событий кассы: передаёт события кассы их подписчикам
	/// </summary>
	public static class EventCenter
	{
		/// <summary>
		/// Обработчик события кассы
		/// </summary>
		public delegate void CashDeskEventHandler(CashDeskEvents cashDeskEvent, Hashtable info);

		/// <summary>
		/// Событие кассы
		/// </summary>
		public static event CashDeskEventHandler CashDeskEvent;

		public static void SendEvent(CashDeskEvents cashDeskEvent, Hashtable info)
		{
			CashDeskEventHandler handler = CashDeskEvent;
			if (handler != null)
				handler(cashDeskEvent, info);
		}
	}
}
