using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace QuaneRen.MP2003.CashDesk.Globals
{
	public partial class CashProfile
	{
		/// <summary>
		/// Зал ресторана (элемент hall data/Halls.xml) и его места
		/// </summary>
		public class Hall
		{
			private readonly XmlElement data;
			private readonly List<Place> places = new List<Place>();

			public Hall(XmlElement data)
			{
				this.data = data;
				foreach (XmlElement place in data.SelectNodes("place"))
					places.Add(new Place(place));
			}

			public string Name { get { return data.GetAttribute("name"); } }
			public string FullName { get { return data.GetAttribute("fullName"); } }

			/// <summary>
			/// Клавиша зала: номер, набранный на клавиатуре в списке залов
			/// </summary>
			public string FastKey { get { return data.GetAttribute("fastKey"); } }

			/// <summary>
			/// План зала и значок в списке залов (файлы в каталоге data; не заданы - null)
			/// </summary>
			public Image Picture { get { return DataPicture(data, "picture"); } }
			public Image MiniPicture { get { return DataPicture(data, "miniPicture"); } }

			public List<Place> Places { get { return places; } }

			internal static Image DataPicture(XmlElement data, string attribute)
			{
				string file = data.GetAttribute(attribute);
				return file == "" ? null : Image.FromFile(System.IO.Path.Combine(GetUniqueInstance().DataDirectory, file));
			}
		}
	}
}
