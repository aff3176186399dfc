using System.Windows.Forms;

namespace QuaneRen.MP2003.CashDesk.Globals.Forms
{
	/// <summary>
	/// Таблица кассового экрана (строки выбираются клавишами экрана и мышью)
	/// </summary>
	public class CashDataGrid : DataGrid
	{
	}
}
