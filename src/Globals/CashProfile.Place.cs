/*
 * Reads one restaurant place from an XML element, parsing its attributes again on every property
 * access, so nothing is cached. Required numbers throw when absent, while colors and font size
 * fall back to defaults when their attribute is empty or missing.
 */
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace QuaneRen.MP2003.CashDesk.Globals
{
	public partial class CashProfile
	{
		/// <summary>
		/// Место (стол) зала ресторана: номер, название и вид на плане зала
		/// </summary>
		public class Place
		{
			/// <summary>
			/// Форма места на плане
			/// </summary>
			public enum PlaceViewType
			{
				Rectangle,
				Circle,
			}

			private readonly XmlElement data;

			public Place(XmlElement data)
			{
				this.data = data;
			}

			public int PlaceNumber { get { return int.Parse(data.GetAttribute("number")); } }
			public string Name { get { return data.GetAttribute("name"); } }

			public Point Location { get { return new Point(Number("x"), Number("y")); } }
			public Size Size { get { return new Size(Number("width"), Number("height")); } }
			/// <summary>
			/// Only the exact, case-sensitive text "Circle" gives a circle. Anything else,
			/// including a missing attribute, gives a rectangle.
			/// </summary>
			public PlaceViewType ViewType { get { return data.GetAttribute("view") == "Circle" ? PlaceViewType.Circle : PlaceViewType.Rectangle; } }
			public Color Color { get { return ColorOf("color", Color.Wheat); } }
			public Image Picture { get { return Hall.DataPicture(data, "picture"); } }

			/// <summary>
			/// Parsed with the invariant culture, so "12.5" reads the same under any locale. An
			/// empty or missing attribute gives 14.
			/// </summary>
			public float FontSize { get { return data.GetAttribute("fontSize") == "" ? 14f : float.Parse(data.GetAttribute("fontSize"), CultureInfo.InvariantCulture); } }
			public Color FontColor { get { return ColorOf("fontColor", Color.Black); } }

			/// <summary>
			/// Кружок под номером места (Transparent - без кружка)
			/// </summary>
			public Color FontBackColor { get { return ColorOf("fontBackColor", Color.Transparent); } }

			private int Number(string attribute)
			{
				// A missing attribute reads as an empty string, which int.Parse rejects with
				// FormatException.
				return int.Parse(data.GetAttribute(attribute));
			}

			private Color ColorOf(string attribute, Color defaultColor)
			{
				return data.GetAttribute(attribute) == "" ? defaultColor : ColorTranslator.FromHtml(data.GetAttribute(attribute));
			}
		}
	}
}
