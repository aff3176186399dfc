using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// Строка параметра со значением из списка; значение меняется клавишами следующего и предыдущего значения
	/// </summary>
	public class SelectedParamPanel : SelectingPanel
	{
		private readonly Label valueLabel = new Label();
		private ArrayList values = new ArrayList();

		public SelectedParamPanel()
		{
			valueLabel.BackColor = Color.White;
			valueLabel.BorderStyle = BorderStyle.FixedSingle;
			valueLabel.TextAlign = ContentAlignment.MiddleLeft;
			InitRow(valueLabel, false);
		}

		/// <summary>
		/// Список значений
		/// </summary>
		public object DataSource
		{
			get { return values; }
			set
			{
				values = new ArrayList();
				if (value is IEnumerable)
					foreach (object item in (IEnumerable)value)
						values.Add(item);
			}
		}

		public override object Value
		{
			get { return base.Value; }
			set
			{
				base.Value = value;
				valueLabel.Text = StringValue;
			}
		}

		/// <summary>
		/// Следующее значение списка (на последнем значение не меняется)
		/// </summary>
		public void NextValue()
		{
			int index = values.IndexOf(Value);
			if (index + 1 < values.Count)
				Value = values[index + 1];
		}

		/// <summary>
		/// Предыдущее значение списка (на первом значение не меняется)
		/// </summary>
		public void PreviousValue()
		{
			int index = values.IndexOf(Value);
			if (index > 0)
				Value = values[index - 1];
			else if (index < 0 && values.Count > 0)
				Value = values[0];
		}
	}
}
