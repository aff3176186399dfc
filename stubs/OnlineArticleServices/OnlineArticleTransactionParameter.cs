// Stand-in for the online article service's contract: a parameter the service needs to sell an online article.
namespace QuaneRen.MP2003.CashDesk.Globals.OnlineArticleServices
{
	/// <summary>
	/// Параметр продажи онлайн-товара
	/// </summary>
	public class OnlineArticleTransactionParameter
	{
		public string Description { get; set; }
		public ParameterDataType DataType { get; set; }
		/// <summary>
		/// Значение: string, decimal (число), DateTime (дата) или значение из Values
		/// </summary>
		public object Value { get; set; }
		/// <summary>
		/// Список значений (ListValue)
		/// </summary>
		public string[] Values { get; set; }
		/// <summary>
		/// Параметр вводит кассир
		/// </summary>
		public bool NeedFill { get; set; }
		/// <summary>
		/// Параметр выбран при открытии окна
		/// </summary>
		public bool IsSelected { get; set; }
		/// <summary>
		/// Вводимое значение показывается покупателю на индикаторе
		/// </summary>
		public bool IndicatorOut { get; set; }
	}
}
