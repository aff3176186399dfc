using System.Xml;

using QuaneRen.MP2003.CashDesk.Globals;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Дисконтная карта чека
	/// </summary>
	public partial class Receipt
	{
		/// <summary>
		/// Дисконтная карта чека (null - нет)
		/// </summary>
		public ReceiptDiscount ReceiptDiscount { get; protected internal set; }

		/// <summary>
		/// Найти клиента по номеру карты (data/Clients.xml) и привязать карту к чеку
		/// </summary>
		/// <param name="cardCode">номер карты</param>
		/// <param name="device">устройство, с которого считана карта</param>
		/// <param name="isPaymentMode">карта считана в окне оплаты</param>
		public bool LoadDiscountCard(string cardCode, CashProfile.Device device, bool isPaymentMode)
		{
			foreach (XmlElement client in CashProfile.GetUniqueInstance().LoadData("Clients.xml").SelectNodes("client"))
			{
				if (client.GetAttribute("card") == cardCode)
				{
					ReceiptDiscount = new ReceiptDiscount(new Client(client));
					OnStatusChanged();
					return true;
				}
			}
			CashDeskDomainService.GetUniqueInstance().ShowDomainMessage(MessageType.Error, "Дисконтная карта " + cardCode + " не найдена");
			return false;
		}
	}
}
