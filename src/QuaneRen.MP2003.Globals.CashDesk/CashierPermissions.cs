/*
 * Cashier permissions; members take default values from zero in declared order.
 */
namespace QuaneRen.MP2003.Globals.CashDesk
{
	/// <summary>
	/// Права кассира
	/// </summary>
	public enum CashierPermissions
	{
		AdminMenu,
		BrouseDocs,
		CHOOSE_ARTICLE_CANCEL,
		CHOOSE_ARTICLE_OK,
		CanLoadReceipt,
		ChangePackage,
		PrintCopy,
	}
}
