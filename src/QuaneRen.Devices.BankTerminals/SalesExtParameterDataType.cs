namespace QuaneRen.Devices.BankTerminals
{
	/// <summary>
	/// Вид значения дополнительного сведения о продаже
	/// </summary>
	public enum SalesExtParameterDataType
	{
		/// <summary>Текст</summary>
		Text,
		/// <summary>Значение из списка</summary>
		List,
	}
}
