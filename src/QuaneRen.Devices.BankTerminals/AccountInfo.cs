/*
 * An immutable pair of an account name and its sum, both set once in the constructor and read
 * through properties.
 */
using QuaneRen.Globals.Units;

namespace QuaneRen.Devices.BankTerminals
{
	/// <summary>
	/// Счёт клиента по карте
	/// </summary>
	public class AccountInfo
	{
		private readonly string accountName;
		private readonly Money accountSumma;

		public AccountInfo(string accountName, Money accountSumma)
		{
			this.accountName = accountName;
			this.accountSumma = accountSumma;
		}

		public string AccountName { get { return accountName; } }
		public Money AccountSumma { get { return accountSumma; } }
	}
}
