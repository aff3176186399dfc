namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Дисконтная карта чека
	/// </summary>
	public class ReceiptDiscount
	{
		private readonly Client client;

		public ReceiptDiscount(Client client)
		{
			this.client = client;
		}

		/// <summary>
		/// Клиент карты
		/// </summary>
		public Client Client { get { return client; } }

		public string Name
		{
			get { return "Карта " + client.CardNumber + ": " + client.ClientName; }
		}
	}
}
