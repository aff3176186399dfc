using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuaneRen.Globals.DataGridStyles
{
	/// <summary>
	/// Текстовая колонка таблицы только для показа: фон строки задаёт экран (событие NeedBackground),
	/// текущая строка выделяется (ShowSelect)
	/// </summary>
	public class ColoredTextBoxColumn : DataGridTextBoxColumn
	{
		/// <summary>
		/// Параметры отрисовки строки
		/// </summary>
		public class NeedBackgroundEventArgs : EventArgs
		{
			private readonly int rowNum;

			public NeedBackgroundEventArgs(int rowNum)
			{
				this.rowNum = rowNum;
			}

			/// <summary>
			/// Номер строки в списке источника
			/// </summary>
			public int RowNum
			{
				get { return rowNum; }
			}

			/// <summary>
			/// Фон строки (null - обычный)
			/// </summary>
			public Brush Brush { get; set; }

			/// <summary>
			/// Зачеркнуть текст строки
			/// </summary>
			public bool StrikeOut { get; set; }
		}

		public delegate void NeedBackgroundEventHandler(object sender, NeedBackgroundEventArgs e);

		/// <summary>
		/// Запрос фона строки перед её отрисовкой
		/// </summary>
		public event NeedBackgroundEventHandler NeedBackground;

		/// <summary>
		/// Выделять текущую строку цветом выделения таблицы
		/// </summary>
		public bool ShowSelect { get; set; }

		/// <summary>
		/// Текст значения ячейки; пустое значение - пустая строка
		/// </summary>
		protected virtual string FormatValue(object value)
		{
			if (value == null || value is DBNull)
				return "";
			return value.ToString();
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum,
			Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			NeedBackgroundEventArgs e = new NeedBackgroundEventArgs(rowNum);
			if (NeedBackground != null)
				NeedBackground(this, e);
			Brush back = e.Brush ?? backBrush;
			Brush fore = foreBrush;
			bool selected = ShowSelect && source != null && source.Position == rowNum;
			if (selected)
			{
				back = new SolidBrush(DataGridTableStyle.SelectionBackColor);
				fore = new SolidBrush(DataGridTableStyle.SelectionForeColor);
			}
			Font font = DataGridTableStyle.DataGrid.Font;
			if (e.StrikeOut)
				font = new Font(font, font.Style | FontStyle.Strikeout);

			g.FillRectangle(back, bounds);
			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				format.LineAlignment = StringAlignment.Center;
				format.Alignment = Alignment == HorizontalAlignment.Right ? StringAlignment.Far
					: Alignment == HorizontalAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
				Rectangle text = new Rectangle(bounds.X + 2, bounds.Y, bounds.Width - 4, bounds.Height);
				g.DrawString(FormatValue(GetColumnValueAtRow(source, rowNum)), font, fore, text, format);
			}

			if (selected)
			{
				back.Dispose();
				fore.Dispose();
			}
			if (e.StrikeOut)
				font.Dispose();
		}

		/// <summary>
		/// Ячейки не редактируются: поле правки не показывается
		/// </summary>
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly,
			string displayText, bool cellIsVisible)
		{
		}
	}
}
