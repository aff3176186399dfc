/*
 * Parameter row for a text value held in a StringLabel. Value and StringValue both map onto the
 * label's Text, so Value reads back as a string. Typed characters are appended through AddString.
 */
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.Globals.Forms;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// Строка параметра со строковым значением, набираемым с клавиатуры или устройства
	/// </summary>
	public class StringParamPanel : SelectingPanel
	{
		private readonly StringLabel inputLabel = new StringLabel();

		public StringParamPanel()
		{
			inputLabel.BackColor = Color.White;
			inputLabel.BorderStyle = BorderStyle.FixedSingle;
			inputLabel.TextAlign = ContentAlignment.MiddleLeft;
			InitRow(inputLabel, true);
		}

		/// <summary>
		/// Показывать вместо символов звёздочки
		/// </summary>
		public bool IsPasswordType
		{
			get { return inputLabel.IsPasswordType; }
			set { inputLabel.IsPasswordType = value; }
		}

		/// <summary>
		/// Ширина поля значения
		/// </summary>
		public int InputLabelWidth
		{
			get { return inputLabel.Width; }
			set { inputLabel.Width = value; }
		}

		public override string StringValue
		{
			get { return inputLabel.Text; }
			// A null value is stored as an empty string.
			set { inputLabel.Text = value ?? ""; }
		}

		public override object Value
		{
			get { return StringValue; }
			// Any object is stored by its ToString; the number 42 reads back from Value as the
			// string "42".
			set { StringValue = value == null ? "" : value.ToString(); }
		}

		public override void AddString(string text)
		{
			inputLabel.AddString(text);
		}
	}
}
