namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Действия домена, которые экраны запускают через RunDomainAction
	/// </summary>
	public enum DomainActions
	{
		/// <summary>
		/// Ввод параметров загрузки чека из внешней системы
		/// </summary>
		EnterParametersForReceiptExtSystemLoad,
	}
}
