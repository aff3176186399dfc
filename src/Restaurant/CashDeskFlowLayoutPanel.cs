using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuaneRen.MP2003.CashDesk.Restaurant
{
	/// <summary>
	/// Панель кнопок в потоке, прокручиваемая клавишами экрана на заданный шаг
	/// </summary>
	public class CashDeskFlowLayoutPanel : FlowLayoutPanel
	{
		public CashDeskFlowLayoutPanel()
		{
			AutoScroll = true;
		}

		/// <summary>
		/// Шаг прокрутки, пикселей
		/// </summary>
		public int ScrollSize { get; set; }

		/// <summary>
		/// Сдвинуть содержимое вниз: показать предыдущие кнопки
		/// </summary>
		public void ScrollDown()
		{
			AutoScrollPosition = new Point(-AutoScrollPosition.X, Math.Max(0, -AutoScrollPosition.Y - ScrollSize));
		}

		/// <summary>
		/// Сдвинуть содержимое вверх: показать следующие кнопки
		/// </summary>
		public void ScrollUp()
		{
			AutoScrollPosition = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y + ScrollSize);
		}
	}
}
