/*
 * Parameter row whose value is a Quantity held in a QuantityLabel. The base row lays the label out
 * on the right next to an on-screen keyboard button. Value, StringValue and AddString all forward
 * to that label, so the base class's own value field is not used.
 */
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.Globals.Forms;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// Строка числового параметра; значение - Quantity
	/// </summary>
	public class NumberParamPanel : SelectingPanel
	{
		private readonly QuantityLabel inputLabel = new QuantityLabel();

		public NumberParamPanel()
		{
			inputLabel.BackColor = Color.White;
			inputLabel.BorderStyle = BorderStyle.FixedSingle;
			inputLabel.TextAlign = ContentAlignment.MiddleRight;
			InitRow(inputLabel, true);
		}

		public override object Value
		{
			get { return inputLabel.QuantityValue; }
			// The as cast turns any value that is not a Quantity, a string included, into null
			// before it reaches the label.
			set { inputLabel.QuantityValue = value as Quantity; }
		}

		/// <summary>
		/// Число текстом; установка набирает число заново
		/// </summary>
		public override string StringValue
		{
			get { return inputLabel.Text; }
			// Passes true, the same flag the quantity dialog uses for whole-string input, unlike
			// AddString below.
			set { inputLabel.AddString(value, true); }
		}

		public override void AddString(string text)
		{
			inputLabel.AddString(text);
		}
	}
}
