/*
 * Wraps a client element from Clients.xml and reads card number, name and accounts from its
 * attributes on each access. The bonus balance is not stored as-is: it starts from the bonus
 * attribute and is corrected by every journal document with the same card, so it reflects bonus
 * spent and returned at this desk.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using QuaneRen.Devices.BankTerminals;
using QuaneRen.Globals.Units;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Клиент по дисконтной карте (data/Clients.xml)
	/// </summary>
	public partial class Client
	{
		private readonly XmlElement data;

		public Client(XmlElement data)
		{
			this.data = data;
		}

		public string CardNumber { get { return data.GetAttribute("card"); } }
		public string ClientName { get { return data.GetAttribute("name"); } }

		/// <summary>
		/// Бонусы клиента: начисленные (data/Clients.xml) без потраченных на оплату чеков по карте (журнал)
		/// </summary>
		public Money ClientBonusSumma
		{
			get
			{
				decimal bonus;
				// A missing or unparsable bonus attribute leaves bonus at 0.
				decimal.TryParse(data.GetAttribute("bonus"), NumberStyles.Number, CultureInfo.InvariantCulture, out bonus);
				foreach (XmlElement document in CashDeskDomainService.GetUniqueInstance().Journal.Documents(null))
				{
					if (document.GetAttribute("card") != CardNumber)
						continue;
					// Refund and Nulabel documents give bonus back, other kinds spend it: a 100
					// bonus payment on a sale subtracts 100, and its refund adds 100 again.
					int sign = document.GetAttribute("kind") == "Refund" || document.GetAttribute("kind") == "Nulabel" ? 1 : -1;
					foreach (XmlElement payment in document.SelectNodes("payment[@type='Bonus']"))
						bonus += sign * decimal.Parse(payment.GetAttribute("sum"), CultureInfo.InvariantCulture);
				}
				return new Money(bonus);
			}
		}

		/// <summary>
		/// Бонусами карты можно платить
		/// </summary>
		public bool DCardIsPayment { get { return data.GetAttribute("payment") == "true"; } }

		/// <summary>
		/// Счета клиента: бонусный и счета карты
		/// </summary>
		public AccountInfo[] Accounts
		{
			get
			{
				List<AccountInfo> accounts = new List<AccountInfo>();
				// The bonus account always comes first, before the card's own account elements.
				accounts.Add(new AccountInfo("Бонусный счёт", ClientBonusSumma));
				foreach (XmlElement account in data.SelectNodes("account"))
					accounts.Add(new AccountInfo(account.GetAttribute("name"), new Money(decimal.Parse(account.GetAttribute("sum"), CultureInfo.InvariantCulture))));
				return accounts.ToArray();
			}
		}
	}
}
