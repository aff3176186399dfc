using System.Collections.Generic;

using QuaneRen.Devices.BankTerminals;
using QuaneRen.Globals.Units;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Оплата чека одним видом оплаты
	/// </summary>
	public class Payment
	{
		private readonly CashDeskPaymentType paymentType;
		private readonly Money sum;

		public Payment(CashDeskPaymentType paymentType, Money sum)
		{
			this.paymentType = paymentType;
			this.sum = sum;
		}

		public CashDeskPaymentType PaymentType { get { return paymentType; } }

		/// <summary>
		/// Внесённая сумма в базовой валюте (со сдачей)
		/// </summary>
		public Money Sum { get { return sum; } }

		/// <summary>
		/// Внесено по валютам: код валюты - сумма в валюте (null - в базовой валюте)
		/// </summary>
		public Dictionary<int, decimal> CurrencySums { get; set; }

		/// <summary>
		/// Сдача по валютам: код валюты - сумма в валюте (null - в базовой валюте)
		/// </summary>
		public Dictionary<int, decimal> DeliverySums { get; set; }

		/// <summary>
		/// Терминал, через который проведена оплата картой
		/// </summary>
		public DeviceManager.BankTerminal BankTerminal { get; set; }

		/// <summary>
		/// Код авторизации операции терминала
		/// </summary>
		public string AuthCode { get; set; }

		/// <summary>
		/// Дополнительные сведения о продаже (оплата в кредит)
		/// </summary>
		public SalesExtInfoParameter[] SalesExtParameters { get; set; }
	}
}
