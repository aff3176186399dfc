using System.Collections.Generic;
using System.Drawing;

using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.Globals.CashDesk.MessageService
{
	/// <summary>
	/// Строка текста по маске: левая и правая части (разделены табуляцией), цвет, начертание, выравнивание
	/// </summary>
	public class MaskStringInfo
	{
		private readonly string text;

		public MaskStringInfo(string text, Color color, FontStyle style, Align align)
		{
			this.text = text;
			Color = color;
			Style = style;
			Align = align;
		}

		public string Text { get { return text.Replace('\t', ' '); } }
		public Color Color { get; private set; }
		public FontStyle Style { get; private set; }
		public Align Align { get; private set; }

		public string LeftPartString
		{
			get { return text.Split('\t')[0]; }
		}

		public string RightPartString
		{
			get { return text.IndexOf('\t') < 0 ? "" : text.Substring(text.IndexOf('\t') + 1); }
		}

		/// <summary>
		/// Части строки с одним оформлением
		/// </summary>
		public IEnumerable<MaskStringInfo> AllRarts
		{
			get { return new MaskStringInfo[] { this }; }
		}
	}
}
