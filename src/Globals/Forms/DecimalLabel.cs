using System.Globalization;
using System.Windows.Forms;

namespace QuaneRen.MP2003.CashDesk.Globals.Forms
{
	/// <summary>
	/// Поле десятичного числа (суммы в валюте с заданным числом знаков после запятой):
	/// показывает число и принимает его набор с клавиатуры или устройства
	/// </summary>
	public class DecimalLabel : Label
	{
		private decimal decimalValue;
		private int decimalPlace = 2;
		// набираемая строка (null - набор не начат, показывается DecimalValue)
		private string typed;

		/// <summary>
		/// Число; установка начинает набор заново
		/// </summary>
		public decimal DecimalValue
		{
			get { return decimalValue; }
			set
			{
				decimalValue = value;
				typed = null;
				ShowValue();
			}
		}

		/// <summary>
		/// Число знаков после запятой
		/// </summary>
		public int DecimalPlace
		{
			get { return decimalPlace; }
			set
			{
				decimalPlace = value;
				ShowValue();
			}
		}

		/// <summary>
		/// Наименьшая купюра (шаг суммы) валюты поля
		/// </summary>
		public decimal MinMoney { get; set; }

		/// <summary>
		/// Сумма заблокирована: набор не принимается
		/// </summary>
		public bool IsBlockSum { get; set; }

		/// <summary>
		/// Добавить набранные символы: цифры, ',' или '.' - разделитель (если DecimalPlace больше 0),
		/// '\b' стирает последний. Первый принятый символ после установки числа начинает новое число
		/// </summary>
		public void AddString(string text)
		{
			if (IsBlockSum)
				return;
			foreach (char c in text ?? "")
			{
				string next = NumberInput.Add(typed ?? "", c, decimalPlace);
				if (next == (typed ?? "") && c != '\b')
					continue;
				typed = next;
				decimalValue = NumberInput.Parse(next);
			}
			ShowValue();
		}

		private void ShowValue()
		{
			Text = typed ?? decimalValue.ToString("F" + decimalPlace, CultureInfo.CurrentCulture);
		}
	}
}
