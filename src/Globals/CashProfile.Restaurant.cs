namespace QuaneRen.MP2003.CashDesk.Globals
{
	public partial class CashProfile
	{
		private HallProfile hallProfile;

		/// <summary>
		/// Залы и места ресторана (data/Halls.xml)
		/// </summary>
		public HallProfile HallProfile
		{
			get { return hallProfile ?? (hallProfile = new HallProfile(LoadData("Halls.xml"))); }
		}
	}
}
