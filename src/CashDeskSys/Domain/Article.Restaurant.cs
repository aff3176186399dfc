namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	public partial class Article
	{
		/// <summary>
		/// Позиция с тарификацией по времени: цена - за минуту, количество - минуты
		/// </summary>
		public bool IsTariff { get { return Attribute("tariff") == "true"; } }

		/// <summary>
		/// Группа модификаторов блюда (0 - модификаторов нет)
		/// </summary>
		public int ModificatorGroupId { get { return Attribute("modificators") == "" ? 0 : int.Parse(Attribute("modificators")); } }
	}
}
