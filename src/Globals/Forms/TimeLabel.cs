using System;
using System.Windows.Forms;

namespace QuaneRen.MP2003.CashDesk.Globals.Forms
{
	/// <summary>
	/// Поле времени: показывает время (ЧЧ:мм) и принимает его набор цифрами с клавиатуры или устройства
	/// </summary>
	public class TimeLabel : Label
	{
		private const string Mask = "__:__";

		private DateTime dateValue;
		// набранные цифры (null - набор не начат, показывается DateValue)
		private string typed;

		/// <summary>
		/// Время (дата с временем); установка начинает набор заново
		/// </summary>
		public DateTime DateValue
		{
			get { return dateValue; }
			set
			{
				dateValue = value;
				typed = null;
				Text = value.ToString("HH':'mm");
			}
		}

		/// <summary>
		/// Добавить набранные символы: цифры часов и минут (ЧЧмм), '\b' стирает последнюю.
		/// Первый символ после установки времени начинает новое; набранное верное время становится DateValue
		/// </summary>
		public void AddString(string text)
		{
			foreach (char c in text ?? "")
			{
				if (c == '\b' || (c >= '0' && c <= '9'))
					typed = typed ?? "";
				if (c == '\b' && typed.Length > 0)
					typed = typed.Substring(0, typed.Length - 1);
				else if (c >= '0' && c <= '9' && typed.Length < 4)
					typed += c;
			}
			if (typed == null)
				return;
			if (typed.Length == 4)
			{
				int hours = int.Parse(typed.Substring(0, 2));
				int minutes = int.Parse(typed.Substring(2));
				if (hours < 24 && minutes < 60)
					dateValue = dateValue.Date.AddHours(hours).AddMinutes(minutes);
			}
			char[] shown = Mask.ToCharArray();
			for (int i = 0, pos = 0; i < typed.Length; i++, pos++)
			{
				if (shown[pos] == ':')
					pos++;
				shown[pos] = typed[i];
			}
			Text = new string(shown);
		}
	}
}
