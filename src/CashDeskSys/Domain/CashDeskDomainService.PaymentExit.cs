using System.Collections.Generic;
using System.Windows.Forms;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Выход из окна оплаты, денежный ящик и экранные клавиатуры окон оплаты
	/// </summary>
	public partial class CashDeskDomainService
	{
		/// <summary>
		/// Закрыть открытые сообщения кассиру
		/// </summary>
		public void CloseAllMessageForm()
		{
			List<MessageForm> forms = new List<MessageForm>();
			foreach (Form form in Application.OpenForms)
				if (form is MessageForm)
					forms.Add((MessageForm)form);
			foreach (MessageForm form in forms)
				form.Close();
		}

		/// <summary>
		/// Закрыть расширенное меню (после чека возврата или аннулирования)
		/// </summary>
		public void ExitExtendedMenu()
		{
			foreach (Form form in Application.OpenForms)
			{
				ExtendedMenuForm menu = form as ExtendedMenuForm;
				if (menu != null && menu.IsShowed && menu.Owner == MainForm)
				{
					menu.ChildHide();
					return;
				}
			}
		}

		/// <summary>
		/// Открыть денежный ящик
		/// </summary>
		public void OpenCashBox()
		{
			Drawer.Open();
		}

		/// <summary>
		/// Экранная клавиатура для ввода суммы
		/// </summary>
		public void VirtualMoneyKeyboard(Money current)
		{
			VirtualKeyboard(false);
		}

		/// <summary>
		/// Экранная клавиатура для ввода суммы в валюте
		/// </summary>
		public void VirtualDecimalKeyboard(decimal current, decimal minMoney, int decimalPlace)
		{
			VirtualKeyboard(false);
		}
	}
}
