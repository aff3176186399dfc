using System.Windows.Forms;

namespace QuaneRen.MP2003.CashDesk.Globals.Forms
{
	/// <summary>
	/// Выпадающий список кассового экрана; не берёт фокус ввода
	/// </summary>
	public class CashComboBox : ComboBox
	{
		public CashComboBox()
		{
			SetStyle(ControlStyles.Selectable, false);
		}
	}
}
