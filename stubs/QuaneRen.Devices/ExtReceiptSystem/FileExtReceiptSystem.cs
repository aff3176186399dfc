// Stand-in for an outside receipt system (an internet shop, a delivery service): instead of asking the system's
// server it finds the receipt in its <system> element of data/ExtReceiptSystems.xml by the parameters entered.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace QuaneRen.Devices.ExtReceiptSystem
{
	/// <summary>
	/// Внешняя система чеков из файла: параметры загрузки - элементы param, чеки - элементы receipt
	/// (значения параметров - в атрибутах чека с именами параметров)
	/// </summary>
	public class FileExtReceiptSystem : IExtReceiptSystem
	{
		private readonly XmlElement data;

		public FileExtReceiptSystem(XmlElement data)
		{
			this.data = data;
		}

		public string SystemName { get { return data.GetAttribute("name"); } }
		public Guid SystemGuid { get { return new Guid(data.GetAttribute("guid")); } }
		public Image Image { get { return null; } }

		public List<ExtReceiptSystemParameter> GetLoadParametrs()
		{
			List<ExtReceiptSystemParameter> parameters = new List<ExtReceiptSystemParameter>();
			foreach (XmlElement param in data.SelectNodes("param"))
				parameters.Add(new ExtReceiptSystemParameter
				{
					NeedFill = true,
					Description = param.GetAttribute("description"),
					IsPassword = param.GetAttribute("password") == "true",
				});
			return parameters;
		}

		/// <summary>
		/// Все параметры введены и по ним найден чек; иначе DeviceWarning
		/// </summary>
		public void CheckParametrs(List<ExtReceiptSystemParameter> parameters)
		{
			foreach (ExtReceiptSystemParameter parameter in parameters)
				if (string.IsNullOrEmpty(parameter.Value))
					throw new DeviceWarning("Не введён параметр \"" + parameter.Description + "\"");
			if (FindReceipt(parameters) == null)
				throw new DeviceWarning(SystemName + ": чек с такими параметрами не найден");
		}

		public ExtReceiptInfo LoadReceipt(List<ExtReceiptSystemParameter> parameters)
		{
			XmlElement receipt = FindReceipt(parameters);
			if (receipt == null)
				return null;
			ExtReceiptInfo info = new ExtReceiptInfo { Items = new List<ExtReceiptItemInfo>() };
			foreach (XmlElement item in receipt.SelectNodes("item"))
				info.Items.Add(new ExtReceiptItemInfo
				{
					Barcode = item.GetAttribute("barcode"),
					PackId = item.HasAttribute("pack") ? int.Parse(item.GetAttribute("pack")) : (int?)null,
					Qty = item.HasAttribute("qty") ? decimal.Parse(item.GetAttribute("qty"), CultureInfo.InvariantCulture) : (decimal?)null,
				});
			return info;
		}

		private XmlElement FindReceipt(List<ExtReceiptSystemParameter> parameters)
		{
			XmlNodeList names = data.SelectNodes("param");
			foreach (XmlElement receipt in data.SelectNodes("receipt"))
			{
				bool found = true;
				for (int i = 0; i < names.Count && found; i++)
					found = receipt.GetAttribute(((XmlElement)names[i]).GetAttribute("name")) == parameters[i].Value;
				if (found)
					return receipt;
			}
			return null;
		}
	}
}
