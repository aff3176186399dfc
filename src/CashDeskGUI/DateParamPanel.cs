using System;
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.Globals.Forms;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// Строка параметра-даты; значение - DateTime, DateTime.MinValue - дата не введена
	/// </summary>
	public class DateParamPanel : SelectingPanel
	{
		private readonly DateLabel inputLabel = new DateLabel();

		public DateParamPanel()
		{
			inputLabel.BackColor = Color.White;
			inputLabel.BorderStyle = BorderStyle.FixedSingle;
			inputLabel.TextAlign = ContentAlignment.MiddleLeft;
			inputLabel.DateValue = DateTime.MinValue;
			InitRow(inputLabel, true);
		}

		public override object Value
		{
			get { return inputLabel.IsCommitDate ? inputLabel.DateValue : DateTime.MinValue; }
			set { inputLabel.DateValue = value is DateTime ? (DateTime)value : DateTime.MinValue; }
		}

		/// <summary>
		/// Дата текстом; установка набирает дату из цифр строки (пустая строка - дата не введена)
		/// </summary>
		public override string StringValue
		{
			get { return inputLabel.Text; }
			set
			{
				inputLabel.DateValue = DateTime.MinValue;
				inputLabel.AddString(value);
			}
		}

		public override void AddString(string text)
		{
			inputLabel.AddString(text);
		}
	}
}
