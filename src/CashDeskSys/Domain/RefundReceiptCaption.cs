using System;
using System.Globalization;
using System.Xml;

using QuaneRen.Globals.Units;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Найденный для возврата чек продажи: строка списка выбора чека
	/// </summary>
	public class RefundReceiptCaption
	{
		private readonly XmlElement document;
		private readonly int cashDeskId;
		private readonly int sareaId;

		/// <param name="document">документ журнала - чек продажи</param>
		/// <param name="cashDeskId">касса, продавшая чек</param>
		/// <param name="sareaId">торговый зал кассы</param>
		public RefundReceiptCaption(XmlElement document, int cashDeskId, int sareaId)
		{
			this.document = document;
			this.cashDeskId = cashDeskId;
			this.sareaId = sareaId;
		}

		/// <summary>
		/// Документ журнала - чек продажи
		/// </summary>
		public XmlElement Document { get { return document; } }

		public string FiscalNumber { get { return document.GetAttribute("number"); } }
		public int CashDeskId { get { return cashDeskId; } }
		public int SareaId { get { return sareaId; } }
		/// <summary>
		/// Date and Time each re-parse the "date" attribute on every read.
		/// </summary>
		public string Date { get { return ReceiptDate.ToString("dd.MM.yyyy"); } }
		public string Time { get { return ReceiptDate.ToString("HH:mm:ss"); } }
		/// <summary>
		/// "sum" must be an invariant-culture decimal; a missing attribute throws.
		/// </summary>
		public Money Summa { get { return new Money(decimal.Parse(document.GetAttribute("sum"), CultureInfo.InvariantCulture)); } }

		public DateTime ReceiptDate
		{
			// Parsed with the current culture, so the stored text must match the machine's date
			// format.
			get { return DateTime.Parse(document.GetAttribute("date")); }
		}
	}
}
