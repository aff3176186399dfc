using System.Windows.Forms;

namespace QuaneRen.MP2003.CashDesk.Globals.Forms
{
	/// <summary>
	/// Надпись с оформленным текстом (цвет, шрифт, выравнивание строк); не берёт фокус по Tab
	/// </summary>
	public class RichLabel : RichTextBox
	{
		public RichLabel()
		{
			TabStop = false;
		}
	}
}
