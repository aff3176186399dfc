using System.Collections.Generic;
using System.Drawing;

using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.Globals.CashDesk.MessageService
{
	/// <summary>
	/// Разбор маски текста: строки разделены "\n" (или "|"), {Имя} заменяется значением,
	/// табуляция отделяет правую часть строки; строка, начатая с "!", выделяется жирным,
	/// с "&gt;" - выравнивается вправо, с "^" - по центру
	/// </summary>
	public class TextMaskParser
	{
		private readonly string mask;

		public TextMaskParser(string mask)
		{
			this.mask = mask;
		}

		public MaskStringInfo[] GetStringsInfo(Dictionary<string, string> tags)
		{
			List<MaskStringInfo> strings = new List<MaskStringInfo>();
			foreach (string maskLine in mask.Split('\n', '|'))
			{
				string line = maskLine;
				foreach (KeyValuePair<string, string> tag in tags)
					line = line.Replace("{" + tag.Key + "}", tag.Value);
				FontStyle style = FontStyle.Regular;
				Align align = Align.Left;
				while (line.Length > 0 && "!>^".IndexOf(line[0]) >= 0)
				{
					if (line[0] == '!') style = FontStyle.Bold;
					if (line[0] == '>') align = Align.Right;
					if (line[0] == '^') align = Align.Center;
					line = line.Substring(1);
				}
				strings.Add(new MaskStringInfo(line, Color.Black, style, align));
			}
			return strings.ToArray();
		}
	}
}
