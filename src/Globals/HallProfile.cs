using System.Collections.Generic;
using System.Xml;

namespace QuaneRen.MP2003.CashDesk.Globals
{
	/// <summary>
	/// Залы ресторана и их места (data/Halls.xml)
	/// </summary>
	public class HallProfile
	{
		private readonly List<CashProfile.Hall> halls = new List<CashProfile.Hall>();
		private readonly int myPlace;

		public HallProfile(XmlElement data)
		{
			foreach (XmlElement hall in data.SelectNodes("hall"))
				halls.Add(new CashProfile.Hall(hall));
			int.TryParse(data.GetAttribute("myPlace"), out myPlace);
		}

		public List<CashProfile.Hall> Halls { get { return halls; } }

		/// <summary>
		/// Место, за которым стоит касса (0 - не задано)
		/// </summary>
		public int MyPlace { get { return myPlace; } }

		/// <summary>
		/// Место с данным номером (null - нет такого)
		/// </summary>
		public CashProfile.Place FindPlace(int placeNumber)
		{
			foreach (CashProfile.Hall hall in halls)
				foreach (CashProfile.Place place in hall.Places)
					if (place.PlaceNumber == placeNumber)
						return place;
			return null;
		}
	}
}
