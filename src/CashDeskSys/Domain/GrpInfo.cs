using System.Drawing;
using System.Xml;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Группа товаров справочника (элемент group data/Articles.xml)
	/// </summary>
	public partial class GrpInfo
	{
		private readonly XmlElement data;

		public GrpInfo(XmlElement data)
		{
			this.data = data;
		}

		public int GrpId { get { return int.Parse(data.GetAttribute("id")); } }
		public string GrpName { get { return data.GetAttribute("name"); } }
		/// <summary>
		/// Родительская группа (0 - корень)
		/// </summary>
		public int ParentId { get { return int.Parse(data.GetAttribute("parent")); } }

		/// <summary>
		/// Картинка группы (в справочнике картинок нет)
		/// </summary>
		public Image GrpImage { get { return null; } }
	}
}
