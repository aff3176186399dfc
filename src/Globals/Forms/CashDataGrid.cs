using System.Windows.Forms;

namespace QuaneRen.MP2003.CashDesk.Globals.Forms
{
	/// <summary>
	/// Таблица кассового экрана (строки выбираются клавишами экрана и мышью); не берёт фокус ввода.
	/// Окно создаётся сразу: Mono не даёт выбрать строку таблицы, у которой ещё нет окна
	/// </summary>
	public class CashDataGrid : DataGrid
	{
		public CashDataGrid()
		{
			SetStyle(ControlStyles.Selectable, false);
			CreateHandle();
		}
	}
}
