namespace QuaneRen.Devices.BankTerminals
{
	/// <summary>
	/// Дополнительные сведения о продаже (для оплаты в кредит)
	/// </summary>
	public enum SalesExtKeys
	{
		ClientName = 1,
		DocumentType = 2,
		DocumentNumber = 3,
	}
}
