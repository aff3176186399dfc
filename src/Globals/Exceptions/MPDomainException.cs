using System;

namespace QuaneRen.MP2003.CashDesk.Globals.Exceptions
{
	/// <summary>
	/// Ошибка доменной логики кассы: её текст показывается кассиру
	/// </summary>
	public class MPDomainException : Exception
	{
		public MPDomainException(string message) : base(message)
		{
		}
	}
}
