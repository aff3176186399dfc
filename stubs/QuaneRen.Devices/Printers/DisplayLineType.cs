// Stand-in for the QuaneRen device library: the lines of the fiscal printer's own display.
namespace QuaneRen.Devices.Printers
{
	/// <summary>
	/// Строка дисплея принтера
	/// </summary>
	public enum DisplayLineType
	{
		RetailLine,
		PhoneLine,
	}
}
