// Stand-in for the online article service's contract: the kind of a transaction parameter.
namespace QuaneRen.MP2003.CashDesk.Globals.OnlineArticleServices
{
	/// <summary>
	/// Тип параметра онлайн-товара
	/// </summary>
	public enum ParameterDataType
	{
		String,
		Number,
		Date,
		/// <summary>
		/// Значение из списка Values
		/// </summary>
		ListValue,
		/// <summary>
		/// Только для чтения
		/// </summary>
		LabelField,
	}
}
