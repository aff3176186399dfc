using System;
using System.Globalization;

using QuaneRen.Globals.Units;

namespace QuaneRen.Globals.DataGridStyles
{
	/// <summary>
	/// Колонка суммы денег: значение Money или число копеек (как Money.DecimalAmount) показывается в рублях
	/// </summary>
	public class MoneyColumn : ColoredTextBoxColumn
	{
		protected override string FormatValue(object value)
		{
			if (value == null || value is DBNull || value is Money)
				return base.FormatValue(value);
			return new Money(Convert.ToDecimal(value, CultureInfo.InvariantCulture)).ToString();
		}
	}
}
