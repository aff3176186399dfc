using System.Globalization;

namespace QuaneRen.MP2003.CashDesk.Globals.Forms
{
	/// <summary>
	/// Набор числа с клавиатуры для полей ввода сумм, количеств и процентов:
	/// цифры, ',' или '.' - десятичный разделитель, '\b' стирает последний символ
	/// </summary>
	internal static class NumberInput
	{
		private static string Separator
		{
			get { return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator; }
		}

		/// <summary>
		/// Набранная строка после символа c; символ, который не подходит, не меняет строку
		/// </summary>
		/// <param name="text">набранная строка</param>
		/// <param name="c">введённый символ</param>
		/// <param name="decimals">число знаков после разделителя (0 - только целые)</param>
		public static string Add(string text, char c, int decimals)
		{
			if (c == '\b')
				return text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
			int separator = text.IndexOf(Separator);
			if (c == ',' || c == '.')
			{
				if (decimals <= 0 || separator >= 0)
					return text;
				return (text.Length == 0 ? "0" : text) + Separator;
			}
			if (c < '0' || c > '9')
				return text;
			if (separator >= 0 && text.Length - separator - Separator.Length >= decimals)
				return text;
			return (text == "0" ? "" : text) + c;
		}

		/// <summary>
		/// Набор не закончен: строка кончается разделителем
		/// </summary>
		public static bool IsIncomplete(string text)
		{
			return text.EndsWith(Separator);
		}

		/// <summary>
		/// Число из набранной строки (пустая строка - 0)
		/// </summary>
		public static decimal Parse(string text)
		{
			if (IsIncomplete(text))
				text = text.Substring(0, text.Length - Separator.Length);
			return text.Length == 0 ? 0 : decimal.Parse(text, NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture);
		}
	}
}
