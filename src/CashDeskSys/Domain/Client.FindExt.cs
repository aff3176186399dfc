using System;
using System.Globalization;

using QuaneRen.Globals.Units;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Сведения о клиенте для поиска по карте (data/Clients.xml)
	/// </summary>
	public partial class Client
	{
		/// <summary>
		/// День рождения (null - не указан)
		/// </summary>
		public DateTime? ClientBirthday
		{
			get
			{
				string birthday = data.GetAttribute("birthday");
				// GetAttribute returns "" for a missing attribute, which maps to null. Any other
				// value must be exactly yyyy-MM-dd, or ParseExact throws.
				return birthday == "" ? (DateTime?)null : DateTime.ParseExact(birthday, "yyyy-MM-dd", CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Скидка и бонусная программа карты
		/// </summary>
		public DiscValues DiscountValue
		{
			get { return new DiscValues(data.GetAttribute("discount"), data.GetAttribute("bonusName"), ""); }
		}

		/// <summary>
		/// Бонусы клиента; дополнительной валюты у кассы нет, поэтому в базовой валюте
		/// </summary>
		public Money ClientBonusSummaInAdditionalCur
		{
			// Same value as ClientBonusSumma, so every read also scans the whole journal.
			get { return ClientBonusSumma; }
		}

		/// <summary>
		/// Вид карты
		/// </summary>
		public string CardName { get { return data.GetAttribute("cardName"); } }

		/// <summary>
		/// Группа клиента
		/// </summary>
		public string ClientGroupName { get { return data.GetAttribute("group"); } }

		/// <summary>
		/// Сумма покупок клиента (атрибут sum в копейках)
		/// </summary>
		public Money ClientSumma
		{
			// An empty or missing "sum" gives zero. Otherwise the text must be an
			// invariant-culture decimal. It is passed to Money unchanged.
			get { return new Money(data.GetAttribute("sum") == "" ? 0 : decimal.Parse(data.GetAttribute("sum"), CultureInfo.InvariantCulture)); }
		}
	}
}
