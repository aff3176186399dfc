/*
 * String constants whose values equal their own names, used as keys for interface texts.
 */
namespace QuaneRen.MP2003.CashDesk.Globals
{
	/// <summary>
	/// Имена текстов интерфейса (GuiStrings.resx)
	/// </summary>
	public static class SR
	{
		public const string PACKAGE_NAME = "PACKAGE_NAME";
		public const string PRICE = "PRICE";
		public const string ADDITIONAL_CURRENCY_FOR_PRINT = "ADDITIONAL_CURRENCY_FOR_PRINT";
	}
}
