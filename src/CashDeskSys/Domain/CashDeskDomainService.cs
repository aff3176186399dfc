using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

using QuaneRen.Devices.Printers;

using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Доменный сервис кассы: показывает экраны кассы, проверяет права кассира,
	/// ведёт чеки и операции кассы
	/// </summary>
	public partial class CashDeskDomainService
	{
		private static CashDeskDomainService uniqueInstance;

		private WaitForm waitForm;
		private CashierPermissions permissionForRise;

		public static CashDeskDomainService GetUniqueInstance()
		{
			if (uniqueInstance == null)
				uniqueInstance = new CashDeskDomainService();
			return uniqueInstance;
		}

		private readonly ReceiptSlots slots = new ReceiptSlots();
		private readonly Market market = new Market();
		private ArticleCatalogue catalogue;
		private TextFiscalPrinter printer;
		private CashDrawer drawer;
		private Journal journal;

		/// <summary>
		/// Чеки продажи
		/// </summary>
		public ReceiptSlots Slots
		{
			get { return slots; }
		}

		/// <summary>
		/// Чеки возврата, аннулирования и аванса
		/// </summary>
		public Market Market
		{
			get { return market; }
		}

		/// <summary>
		/// Справочник товаров
		/// </summary>
		public ArticleCatalogue Catalogue
		{
			get { return catalogue ?? (catalogue = new ArticleCatalogue(CurrentCashProfile.LoadData("Articles.xml"))); }
		}

		/// <summary>
		/// Фискальный принтер (печатает в printer.txt рядом с программой)
		/// </summary>
		public TextFiscalPrinter Printer
		{
			get { return printer ?? (printer = new TextFiscalPrinter(AppDomain.CurrentDomain.BaseDirectory)); }
		}

		/// <summary>
		/// Денежный ящик
		/// </summary>
		public CashDrawer Drawer
		{
			get { return drawer ?? (drawer = new CashDrawer(AppDomain.CurrentDomain.BaseDirectory)); }
		}

		/// <summary>
		/// Журнал кассы (journal.xml рядом с программой)
		/// </summary>
		public Journal Journal
		{
			get { return journal ?? (journal = new Journal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "journal.xml"))); }
		}

		public CashProfile CurrentCashProfile
		{
			get { return CashProfile.GetUniqueInstance(); }
		}

		/// <summary>
		/// Главная форма кассы, владелец всех экранов
		/// </summary>
		public CashDeskBaseForm MainForm { get; set; }

		/// <summary>
		/// Место для нового экрана: поверх верхнего экрана кассы
		/// </summary>
		private CashDeskBaseForm.MPFormInfo TopFormInfo
		{
			get { return MainForm.ChildInfo; }
		}

		#region Messages
		public bool ShowDomainMessage(MessageType type, string message)
		{
			MessageForm messageForm = new MessageForm();
			switch (type)
			{
				case MessageType.Error:
					messageForm.ShowError(message);
					return true;
				case MessageType.Question:
				case MessageType.YesNoQuestion:
					return messageForm.ShowQuestion(message);
				default:
					messageForm.ShowMessage(message);
					return true;
			}
		}

		/// <summary>
		/// Сообщение со звуковым сигналом
		/// </summary>
		public bool ShowDomainMessage(MessageType type, bool beep, string message)
		{
			if (beep)
				Console.Beep();
			return ShowDomainMessage(type, message);
		}

		public void ShowWait(string message)
		{
			HideWait();
			waitForm = new WaitForm();
			waitForm.Execute(message);
			waitForm.Refresh();
		}

		public void HideWait()
		{
			if (waitForm != null)
			{
				waitForm.Close();
				waitForm = null;
			}
		}
		#endregion

		#region Cashier and permissions
		/// <summary>
		/// Вход кассира по паролю
		/// </summary>
		public bool Login(string password, CashProfile.Device device)
		{
			CashProfile.CashierInfo cashier = FindCashier(password);
			if (cashier == null)
			{
				ShowDomainMessage(MessageType.Error, "Неверный пароль кассира");
				return false;
			}
			CurrentCashProfile.Cashier = cashier;
			return true;
		}

		private CashProfile.CashierInfo FindCashier(string password)
		{
			return CurrentCashProfile.Cashiers.Find(c => c.Password == password);
		}

		/// <summary>
		/// Право, для которого запрошен пароль старшего кассира
		/// </summary>
		public CashierPermissions PermissionForRise
		{
			get { return permissionForRise; }
		}

		public bool CheckPermissionNotRisePermissions(CashierPermissions permission)
		{
			CashProfile.CashierInfo cashier = CurrentCashProfile.Cashier;
			return cashier != null && cashier.HasPermission(permission);
		}

		/// <summary>
		/// Проверить право кассира; если его нет, спросить пароль старшего кассира
		/// </summary>
		public bool CheckPermission(CashierPermissions permission)
		{
			if (CheckPermissionNotRisePermissions(permission))
				return true;
			permissionForRise = permission;
			permissionRisen = false;
			RisePermissionsForm form = new RisePermissionsForm();
			form.Description = "Нет права: " + permission + ". Нужна карта старшего кассира.";
			form.ChildShow(TopFormInfo);
			return permissionRisen;
		}

		private bool permissionRisen;

		/// <summary>
		/// Разрешить действие по паролю (карте) кассира, у которого есть запрошенное право
		/// </summary>
		public bool RisePermissions(string password, CashProfile.Device device)
		{
			CashProfile.CashierInfo cashier = FindCashier(password);
			permissionRisen = cashier != null && cashier.HasPermission(permissionForRise);
			if (!permissionRisen)
				ShowDomainMessage(MessageType.Error, "Нет права на это действие");
			return permissionRisen;
		}
		#endregion

		#region Menus
		public void EnterAdminMenu()
		{
			if (!CheckPermission(CashierPermissions.AdminMenu))
				return;
			new AdministrationForm().ChildShow(TopFormInfo);
		}

		public void EnterCashierMenu()
		{
			new CashierForm().ChildShow(TopFormInfo);
		}

		public void EnterPrinterMenu()
		{
			ExtReportParamForm form = new ExtReportParamForm();
			form.ReportType = ReportType.SPI;
			form.ChildShow(TopFormInfo);
		}

		public void EnterReportMenu()
		{
			new ReportForm().ChildShow(TopFormInfo);
		}

		public bool IsBankTerminalUserFormLoaded
		{
			get { return DeviceManager.GetUniqueInstance().BankTerminals.Length > 0; }
		}

		public void ShowBankTerminalUserForm()
		{
			ShowChosenBankTerminalUserForm();
		}
		#endregion

		/// <summary>
		/// Экранная клавиатура: программа системы (с её ключами), заданная параметром VirtualKeyboard;
		/// она вводит нажатые на ней клавиши в поле текущего экрана
		/// </summary>
		public void VirtualKeyboard(bool show)
		{
			string[] command = CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.VirtualKeyboard).Split(new char[] { ' ' }, 2);
			try
			{
				Process.Start(command[0], command.Length > 1 ? command[1] : "");
			}
			catch (Win32Exception e)
			{
				ShowDomainMessage(MessageType.Error, "Экранная клавиатура не запущена: " + e.Message);
			}
		}
	}
}
