namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	public partial class GrpInfo
	{
		/// <summary>
		/// Группа модификаторов (добавок к блюду)
		/// </summary>
		public bool IsModificatorGrp { get { return data.GetAttribute("modificator") == "true"; } }

		/// <summary>
		/// Корневая группа меню ресторана
		/// </summary>
		public bool IsMenuGrp { get { return data.GetAttribute("menu") == "true"; } }
	}
}
