namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	public partial class Article
	{
		/// <summary>
		/// Онлайн-товар: при продаже спрашиваются его параметры (сервис онлайн-товаров)
		/// </summary>
		public bool IsOnline { get { return Attribute("online") == "true"; } }
	}
}
