using System;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys
{
	/// <summary>
	/// Изменение признака "касса в трее"
	/// </summary>
	public class HideInTrayChangedEventArgs : EventArgs
	{
	}
}
