using System.Drawing;
using System.Windows.Forms;

namespace QuaneRen.MP2003.CashDesk.Globals.Forms
{
	/// <summary>
	/// Поле ввода строки с клавиатуры или устройства
	/// </summary>
	public class StringLabel : Label
	{
		private bool isPasswordType;

		/// <summary>
		/// Показывать вместо символов звёздочки
		/// </summary>
		public bool IsPasswordType
		{
			get { return isPasswordType; }
			set { isPasswordType = value; Invalidate(); }
		}

		/// <summary>
		/// Принимать только цифры
		/// </summary>
		public bool IsNumeric { get; set; }

		/// <summary>
		/// Наибольшая длина строки (0 - без ограничения)
		/// </summary>
		public int MaxLenght { get; set; }

		/// <summary>
		/// Добавить введённые символы; '\b' стирает последний
		/// </summary>
		public void AddString(string text)
		{
			string result = Text ?? "";
			foreach (char c in text ?? "")
			{
				if (c == '\b')
				{
					if (result.Length > 0)
						result = result.Substring(0, result.Length - 1);
				}
				else if (!char.IsControl(c) && (!IsNumeric || char.IsDigit(c)) && (MaxLenght <= 0 || result.Length < MaxLenght))
				{
					result += c;
				}
			}
			Text = result;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (!isPasswordType)
			{
				base.OnPaint(e);
				return;
			}
			TextRenderer.DrawText(e.Graphics, new string('*', Text.Length), Font, ClientRectangle, ForeColor,
				TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
		}
	}
}
