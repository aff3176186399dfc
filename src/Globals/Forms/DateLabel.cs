using System;
using System.Globalization;
using System.Windows.Forms;

namespace QuaneRen.MP2003.CashDesk.Globals.Forms
{
	/// <summary>
	/// Поле даты: показывает дату (дд.ММ.гггг) и принимает её набор цифрами с клавиатуры или устройства
	/// </summary>
	public class DateLabel : Label
	{
		private const string Mask = "__.__.____";

		private DateTime dateValue;
		// набранные цифры (null - набор не начат, показывается DateValue)
		private string typed;

		/// <summary>
		/// Дата; DateTime.MinValue - пустая. Установка начинает набор заново
		/// </summary>
		public DateTime DateValue
		{
			get { return dateValue; }
			set
			{
				dateValue = value;
				typed = null;
				Text = value == DateTime.MinValue ? "" : value.ToString("dd.MM.yyyy");
			}
		}

		/// <summary>
		/// Дата введена: набор не начат или набрана верная дата целиком
		/// </summary>
		public bool IsCommitDate
		{
			get { return typed == null || typed.Length == 8 && Parse(typed) != DateTime.MinValue; }
		}

		/// <summary>
		/// Добавить набранные символы: цифры дня, месяца и года (ддММгггг), '\b' стирает последнюю.
		/// Первый символ после установки даты начинает новую дату; набранная верная дата становится DateValue
		/// </summary>
		public void AddString(string text)
		{
			foreach (char c in text ?? "")
			{
				if (c == '\b' || (c >= '0' && c <= '9'))
					typed = typed ?? "";
				if (c == '\b' && typed.Length > 0)
					typed = typed.Substring(0, typed.Length - 1);
				else if (c >= '0' && c <= '9' && typed.Length < 8)
					typed += c;
			}
			if (typed == null)
				return;
			DateTime date = typed.Length == 8 ? Parse(typed) : DateTime.MinValue;
			if (date != DateTime.MinValue)
				dateValue = date.Add(dateValue.TimeOfDay);
			char[] shown = Mask.ToCharArray();
			for (int i = 0, pos = 0; i < typed.Length; i++, pos++)
			{
				if (shown[pos] == '.')
					pos++;
				shown[pos] = typed[i];
			}
			Text = new string(shown);
		}

		private static DateTime Parse(string digits)
		{
			DateTime date;
			return DateTime.TryParseExact(digits, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
				? date : DateTime.MinValue;
		}
	}
}
