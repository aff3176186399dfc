/*
 * Cash desk event names. The ChooseArticleForm entries form Before, Cancel and After triples for
 * both the Ok and the Cancel action.
 */
namespace QuaneRen.MP2003.CashDesk.CashDeskSys
{
	/// <summary>
	/// События кассы, рассылаемые через EventCenter
	/// </summary>
	public enum CashDeskEvents
	{
		ON_DEFAULT_CHILD_FORM_SHOW,
		ON_DEFAULT_CHILD_FORM_HIDE,
		InitLoadExtReceipt,
		EndLoadExtReceipt,
		ErrInitLoadExtReceipt,
		ChooseArticleForm_BeforeOk,
		ChooseArticleForm_CancelOk,
		ChooseArticleForm_AfterOk,
		ChooseArticleForm_BeforeCancel,
		ChooseArticleForm_CancelCancel,
		ChooseArticleForm_AfterCancel,
	}
}
