using System.Windows.Forms;

namespace QuaneRen.MP2003.CashDesk.Globals.Forms
{
	/// <summary>
	/// Плоская кнопка кассового экрана; не берёт фокус ввода: клавиши обрабатываются быстрыми клавишами
	/// </summary>
	public class FlatButton : Button
	{
		public FlatButton()
		{
			FlatStyle = FlatStyle.Flat;
			SetStyle(ControlStyles.Selectable, false);
		}
	}
}
