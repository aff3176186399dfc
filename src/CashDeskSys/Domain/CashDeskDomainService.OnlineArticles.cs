/*
 * Builds the online-article service from the profile's OnlineArticles.xml on first use and keeps
 * it for later calls. For a receipt item it fetches the sale parameters of the item's article code
 * and shows them to the cashier. The parameters are attached to the item only when the form is
 * confirmed.
 */
using System;

using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.Globals.OnlineArticleServices;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Онлайн-товары: параметры продажи даёт сервис онлайн-товаров (data/OnlineArticles.xml), вводит кассир
	/// </summary>
	public partial class CashDeskDomainService
	{
		private OnlineArticleService onlineArticleService;

		public OnlineArticleService OnlineArticleService
		{
			get { return onlineArticleService ?? (onlineArticleService = new OnlineArticleService(CurrentCashProfile.LoadData("OnlineArticles.xml"))); }
		}

		/// <summary>
		/// Спросить параметры онлайн-товара позиции; false - кассир отказался, позиция не добавляется
		/// </summary>
		public bool EnterOnlineArticleParameters(Receipt.ReceiptItem item)
		{
			OnlineArticleTransactionParameter[] parameters = OnlineArticleService.GetTransactionParameters(item.Article.ArticleCode);
			OnlineArtExtParamsForm form = new OnlineArtExtParamsForm();
			form.OnlineArticleExtParameters = parameters;
			form.ChildShow(TopFormInfo);
			if (!form.IsOk)
				return false;
			item.OnlineParameters = parameters;
			return true;
		}

		private static string OnlineParameterText(object value)
		{
			// Dates are printed as day.month.year; any other value goes through Convert.ToString.
			if (value is DateTime)
				return ((DateTime)value).ToString("dd.MM.yyyy");
			return Convert.ToString(value);
		}
	}
}
