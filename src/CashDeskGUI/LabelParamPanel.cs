/*
 * A parameter row that only displays its value in a plain label; nothing can be typed into it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// Строка параметра только для показа: значение не вводится
	/// </summary>
	public class LabelParamPanel : SelectingPanel
	{
		private readonly Label valueLabel = new Label();

		public LabelParamPanel()
		{
			valueLabel.TextAlign = ContentAlignment.MiddleLeft;
			InitRow(valueLabel, false);
		}

		public override object Value
		{
			get { return base.Value; }
			set
			{
				// The label shows StringValue only after the base class has stored the value, so
				// it uses the base class's text form.
				base.Value = value;
				valueLabel.Text = StringValue;
			}
		}
	}
}
