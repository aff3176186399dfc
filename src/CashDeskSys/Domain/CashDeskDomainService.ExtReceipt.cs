using System.Collections.Generic;
using System.Xml;

using QuaneRen.Devices;
using QuaneRen.Devices.ExtReceiptSystem;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Внешние системы, из которых загружаются чеки (data/ExtReceiptSystems.xml), выбор из списка, действия домена
	/// </summary>
	public partial class CashDeskDomainService
	{
		private List<IExtReceiptSystem> extReceiptSystems;

		/// <summary>
		/// Внешние системы, из которых загружаются чеки
		/// </summary>
		public List<IExtReceiptSystem> ExtReceiptSystems
		{
			get
			{
				if (extReceiptSystems == null)
				{
					extReceiptSystems = new List<IExtReceiptSystem>();
					foreach (XmlElement system in CurrentCashProfile.LoadData("ExtReceiptSystems.xml").SelectNodes("system"))
						extReceiptSystems.Add(new FileExtReceiptSystem(system));
				}
				return extReceiptSystems;
			}
		}

		/// <summary>
		/// Выбрать один из элементов списка; null - кассир отказался
		/// </summary>
		public IChoiceItem GetSelectedItem(IChoiceItem[] items, string caption)
		{
			ChoiceItemForm form = new ChoiceItemForm();
			form.CaptionText = caption;
			form.Items = items;
			form.ChildShow(TopFormInfo);
			return form.Item;
		}

		/// <summary>
		/// Действие домена; возвращает результат первым элементом массива
		/// </summary>
		public object RunDomainAction(DomainActions action, object data)
		{
			switch (action)
			{
				case DomainActions.EnterParametersForReceiptExtSystemLoad:
					ExtReceiptSystemParamsForm form = new ExtReceiptSystemParamsForm();
					form.ExtReceiptSystemParameters = (List<ExtReceiptSystemParameter>)data;
					form.ChildShow(TopFormInfo);
					return new object[] { form.IsOk };
				default:
					return new object[] { false };
			}
		}
	}
}
