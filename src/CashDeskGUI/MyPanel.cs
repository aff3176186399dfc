/*
 * A Panel that turns on user painting, double buffering, redraw on resize and painting only in
 * WM_PAINT, which reduces flicker.
 */
namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	using System.Windows.Forms;
	using QuaneRen.MP2003.Globals;
	using System.Data.SqlTypes;
	using QuaneRen.Globals.DataGridStyles;
	using CashProfile = QuaneRen.MP2003.CashDesk.Globals.CashProfile;

	/// <summary>
	/// MyPanel has DoubleBuffering setting to true. 
	/// </summary>
	public class MyPanel : Panel
	{
		public MyPanel()
		{
			this.SetStyle(
				ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer, true);
		}
	}
}
