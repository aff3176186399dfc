namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	public partial class Article
	{
		/// <summary>
		/// Гарантия на товар, месяцев (0 - без гарантийного талона)
		/// </summary>
		public int WarrantyMonths
		{
			get { return Attribute("warranty") == "" ? 0 : int.Parse(Attribute("warranty")); }
		}

		/// <summary>
		/// При продаже вводится серийный номер (serial="true") / номер партии (party="true")
		/// </summary>
		public bool NeedSerialNumberEnter { get { return Attribute("serial") == "true"; } }
		public bool NeedPartyNumberEnter { get { return Attribute("party") == "true"; } }
	}
}
