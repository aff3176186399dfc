using System.Drawing;

using QuaneRen.Devices.BankTerminals;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Оплата чека картой через банковский терминал
	/// </summary>
	public partial class Receipt
	{
		private DeviceManager.BankTerminal bankTerminal;

		/// <summary>
		/// Кассир выбирает терминал для оплаты картой
		/// </summary>
		public bool IsChoiceBankTerminalMode { get; set; }

		/// <summary>
		/// Терминалы для выбора
		/// </summary>
		public DeviceManager.BankTerminal[] BankTerminalsForChoice
		{
			get { return DeviceManager.GetUniqueInstance().BankTerminals; }
		}

		/// <summary>
		/// Терминал оплаты картой; выбор терминала проводит ожидающую оплату
		/// </summary>
		public DeviceManager.BankTerminal BankTerminal
		{
			get { return bankTerminal; }
			set
			{
				bankTerminal = value;
				IsChoiceBankTerminalMode = false;
				CashDeskDomainService.GetUniqueInstance().RunBankTerminalPayment(this);
			}
		}

		/// <summary>
		/// Оплата картой, ожидающая терминала (null - нет)
		/// </summary>
		protected internal Payment BankTerminalPayment { get; set; }

		/// <summary>
		/// Идёт операция на банковском терминале
		/// </summary>
		public bool IsPaymenting { get; protected internal set; }

		/// <summary>
		/// Терминал не связан с кассой: кассир вводит код авторизации
		/// </summary>
		public bool BankTerminalIsOffline
		{
			get { return bankTerminal != null && bankTerminal.IsOffline; }
		}

		/// <summary>
		/// Операция терминала
		/// </summary>
		public TransactionType PaymentTransactionType { get; protected internal set; }

		/// <summary>
		/// Состояние операции терминала
		/// </summary>
		public string BankTerminalStatusMessage { get; protected internal set; } = "";

		/// <summary>
		/// Картинка состояния терминала (null - нет)
		/// </summary>
		public Image BankTerminalStatusIamge
		{
			get { return null; }
		}

		/// <summary>
		/// Ошибка терминала ("" - нет)
		/// </summary>
		public string BankTerminalErrorMessage { get; protected internal set; } = "";

		/// <summary>
		/// Оплата на терминале без связи с кассой проведена: код авторизации с чека терминала
		/// </summary>
		public void ConfirmPayment(string offlineAuthCode)
		{
			CashDeskDomainService.GetUniqueInstance().ConfirmBankTerminalPayment(this, offlineAuthCode);
		}

		/// <summary>
		/// Прервать оплату картой
		/// </summary>
		public void StopPayment()
		{
			CashDeskDomainService.GetUniqueInstance().StopBankTerminalPayment(this);
		}
	}
}
