using System.Windows.Forms;

namespace QuaneRen.MP2003.CashDesk.Globals.Forms
{
	/// <summary>
	/// Выпадающий список кассового экрана
	/// </summary>
	public class CashComboBox : ComboBox
	{
	}
}
