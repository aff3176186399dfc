using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;

using QuaneRen.Devices.Printers;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.Globals
{
	/// <summary>
	/// Валюты оплаты и параметры окна оплаты
	/// </summary>
	public partial class CashProfile
	{
		public partial class CashParameters
		{
			/// <summary>
			/// Строковый параметр (не заданный - null)
			/// </summary>
			public string GetStringParameter(CashSPvg parameter)
			{
				return Value(parameter.ToString());
			}

			/// <summary>
			/// Картинка из каталога data, имя файла которой задано параметром (не заданная - null)
			/// </summary>
			public Image GetImageParameter(CashBPvg parameter)
			{
				string file = Value(parameter.ToString());
				return string.IsNullOrEmpty(file) ? null : Image.FromFile(Path.Combine(GetUniqueInstance().DataDirectory, file));
			}

			/// <summary>
			/// Маска строки остатка бонусов в окне оплаты (не заданная - null)
			/// </summary>
			public string RestBonusPaymentFormMask
			{
				get { return Value("RestBonusPaymentFormMask"); }
			}
		}
	}
}
