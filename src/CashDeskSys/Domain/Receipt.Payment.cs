using System;
using System.Collections.Generic;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.Globals.MessageService;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Оплата чека: виды оплаты, суммы, состояние оплаты и печати
	/// </summary>
	public partial class Receipt
	{
		private readonly List<Payment> payments = new List<Payment>();
		private readonly Dictionary<Guid, object> receiptEnvironment = new Dictionary<Guid, object>();
		private CashDeskPaymentType currentPaymentType = CashDeskPaymentType.Cash;
		private bool isClosed;

		/// <summary>
		/// Чек в режиме оплаты
		/// </summary>
		public bool IsPaymentMode { get; set; }

		/// <summary>
		/// Чек открыт позицией и не закрыт (не напечатан)
		/// </summary>
		public bool IsOpen
		{
			get { return IsOpened && !isClosed; }
		}

		/// <summary>
		/// Чек напечатан и закрыт
		/// </summary>
		public bool IsPrinted
		{
			get { return isClosed; }
		}

		/// <summary>
		/// Закрыть напечатанный чек
		/// </summary>
		protected internal void Close(int number)
		{
			Number = number;
			isClosed = true;
			IsPaymentMode = false;
		}

		/// <summary>
		/// Номер чека (номер документа принтера); 0 - чек не напечатан
		/// </summary>
		public int Number { get; private set; }

		/// <summary>
		/// Идёт печать чека
		/// </summary>
		public bool IsPrinting { get; protected internal set; }

		/// <summary>
		/// Чек отменён
		/// </summary>
		public bool WasCanceled { get; protected internal set; }

		/// <summary>
		/// Окно оплаты должно провести оплату само (повтор после вопроса чека)
		/// </summary>
		public bool NeedPayment { get; protected internal set; }

		/// <summary>
		/// Чек не печатается на бумаге: покупатель получает электронный чек
		/// </summary>
		public bool IsPrintToQrLink { get; set; }

		/// <summary>
		/// Данные, которые экраны и внешние системы хранят в чеке
		/// </summary>
		public IDictionary<Guid, object> ReceiptEnvironment
		{
			get { return receiptEnvironment; }
		}

		/// <summary>
		/// Оплаты чека
		/// </summary>
		public Payment[] Payments
		{
			get { return payments.ToArray(); }
		}

		/// <summary>
		/// Добавить оплату
		/// </summary>
		protected internal void AddPayment(Payment payment)
		{
			payments.Add(payment);
		}

		/// <summary>
		/// Удалить оплаты
		/// </summary>
		protected internal void ClearPayments()
		{
			payments.Clear();
		}

		#region Виды оплаты
		/// <summary>
		/// Выбранный вид оплаты
		/// </summary>
		public CashDeskPaymentType CurrentPaymentType
		{
			get { return currentPaymentType; }
			set
			{
				currentPaymentType = value;
				OnStatusChanged();
			}
		}

		/// <summary>
		/// Виды оплаты, разрешённые профилем, в порядке их приоритета
		/// </summary>
		public IEnumerable<CashDeskPaymentType> UsesPaymentTypes
		{
			get
			{
				CashProfile.CashParameters parameters = CashProfile.GetUniqueInstance().Parameters;
				List<KeyValuePair<int, CashDeskPaymentType>> types = new List<KeyValuePair<int, CashDeskPaymentType>>();
				AddPaymentType(types, CashDeskPaymentType.Cash, parameters[CashPvg.Ext10PaymentType_AllowUsing], CashPvg.Ext10PaymentType_Priority, 100);
				AddPaymentType(types, CashDeskPaymentType.CreditCard, parameters[CashPvg.Ext11PaymentType_AllowUsing], CashPvg.Ext11PaymentType_Priority, 101);
				AddPaymentType(types, CashDeskPaymentType.Processing, parameters[CashPvg.Ext12PaymentType_AllowUsing], CashPvg.Ext12PaymentType_Priority, 102);
				AddPaymentType(types, CashDeskPaymentType.Credit, parameters[CashPvg.Ext13PaymentType_AllowUsing], CashPvg.Ext13PaymentType_Priority, 103);
				AddPaymentType(types, CashDeskPaymentType.Bonus, parameters[CashPvg.BonusPaymentMode], CashPvg.Ext14PaymentType_Priority, 104);
				AddPaymentType(types, CashDeskPaymentType.NoFiscalSum, parameters[CashPvg.Ext14PaymentType_AllowUsing], CashPvg.Ext15PaymentType_Priority, 105);
				AddPaymentType(types, CashDeskPaymentType.Ext1, parameters[CashPvg.Ext16PaymentType_AllowUsing], CashPvg.Ext16PaymentType_Priority, 106);
				AddPaymentType(types, CashDeskPaymentType.Ext2, parameters[CashPvg.Ext17PaymentType_AllowUsing], CashPvg.Ext17PaymentType_Priority, 107);
				AddPaymentType(types, CashDeskPaymentType.Ext3, parameters[CashPvg.Ext18PaymentType_AllowUsing], CashPvg.Ext18PaymentType_Priority, 108);
				types.Sort((a, b) => a.Key.CompareTo(b.Key));
				return types.ConvertAll(t => t.Value);
			}
		}

		private static void AddPaymentType(List<KeyValuePair<int, CashDeskPaymentType>> types, CashDeskPaymentType type,
			bool allowUsing, CashPvg priorityParameter, int defaultPriority)
		{
			if (!allowUsing)
				return;
			int priority = CashProfile.GetUniqueInstance().Parameters.GetNumberParameter(priorityParameter) ?? defaultPriority;
			types.Add(new KeyValuePair<int, CashDeskPaymentType>(priority < 0 ? defaultPriority : priority, type));
		}

		public void NextPaymentType()
		{
			MovePaymentType(1);
		}

		public void PreviousPaymentType()
		{
			MovePaymentType(-1);
		}

		private void MovePaymentType(int step)
		{
			List<CashDeskPaymentType> types = new List<CashDeskPaymentType>(UsesPaymentTypes);
			if (types.Count == 0)
				return;
			int index = types.IndexOf(currentPaymentType) + step;
			CurrentPaymentType = types[(index + types.Count) % types.Count];
		}

		/// <summary>
		/// Вид оплаты чека возврата - вид оплаты продажи (первая оплата возвращаемого чека)
		/// </summary>
		public void SetPaymentTypeFromRefund()
		{
			if (type == ReceiptType.Refund && RefundPaymentType.HasValue && IsOpen && payments.Count == 0)
				currentPaymentType = RefundPaymentType.Value;
		}

		/// <summary>
		/// Вид оплаты возвращаемого чека (для чека возврата; null - не известен)
		/// </summary>
		public CashDeskPaymentType? RefundPaymentType { get; set; }

		public bool IsBonusPaymentType(CashDeskPaymentType paymentType)
		{
			return paymentType == CashDeskPaymentType.Bonus;
		}

		public bool IsNoFiscalPaymentType(CashDeskPaymentType paymentType)
		{
			return paymentType == CashDeskPaymentType.NoFiscalSum;
		}
		#endregion

		#region Суммы
		/// <summary>
		/// Скидка чека
		/// </summary>
		public Money TotalDiscount
		{
			get
			{
				Money sum = new Money(0);
				foreach (ReceiptItem item in ReceiptItemsWithoutCancel)
					sum += item.TotalDiscountSum;
				return sum;
			}
		}

		/// <summary>
		/// Внесено (со сдачей)
		/// </summary>
		public Money PaymentedSum
		{
			get
			{
				Money sum = new Money(0);
				foreach (Payment payment in payments)
					sum += payment.Sum;
				return sum;
			}
		}

		/// <summary>
		/// Осталось оплатить
		/// </summary>
		public Money RestSum
		{
			get { return ReceiptSum > PaymentedSum ? ReceiptSum - PaymentedSum : new Money(0); }
		}

		/// <summary>
		/// Сдача
		/// </summary>
		public Money ChangeSum
		{
			get { return PaymentedSum > ReceiptSum ? PaymentedSum - ReceiptSum : new Money(0); }
		}

		/// <summary>
		/// Сумма, предлагаемая к оплате
		/// </summary>
		public Money SumForPayment
		{
			get { return RestSum; }
		}

		/// <summary>
		/// Фискальная часть суммы чека (без нефискальной оплаты)
		/// </summary>
		public Money ReceiptSumForPrimary
		{
			get
			{
				Money sum = ReceiptSum;
				foreach (Payment payment in payments)
					if (IsNoFiscalPaymentType(payment.PaymentType))
						sum -= payment.Sum;
				return sum;
			}
		}

		/// <summary>
		/// Можно менять сумму оплаты
		/// </summary>
		public bool IsNeedChangePaymentSum
		{
			get { return IsOpen && !IsPrinting; }
		}

		/// <summary>
		/// Сколько можно оплатить бонусами карты
		/// </summary>
		public Money RestBonusPayment
		{
			get
			{
				if (ReceiptDiscount == null || !ReceiptDiscount.Client.DCardIsPayment)
					return new Money(0);
				Money bonus = ReceiptDiscount.Client.ClientBonusSumma;
				foreach (Payment payment in payments)
					if (IsBonusPaymentType(payment.PaymentType))
						bonus -= payment.Sum;
				return bonus < RestSum ? bonus : RestSum;
			}
		}
		#endregion

		#region Сообщения окна оплаты
		/// <summary>
		/// Сообщения окна оплаты
		/// </summary>
		public IEnumerable<MessageInfo> PaymentWindowMessages
		{
			get
			{
				List<MessageInfo> messages = new List<MessageInfo>();
				if (ReceiptDiscount != null)
					messages.Add(new MessageInfo("Клиент: {ClientName}\tБонусы: {ClientBonus}", GetTextMaskTags()));
				return messages;
			}
		}

		/// <summary>
		/// Значения для масок текста: клиент, бонусы, остаток
		/// </summary>
		public Dictionary<string, string> GetTextMaskTags()
		{
			Dictionary<string, string> tags = new Dictionary<string, string>();
			tags["RestSum"] = RestSum.ToString();
			tags["RestBonus"] = RestBonusPayment.ToString();
			tags["ClientName"] = ReceiptDiscount == null ? "" : ReceiptDiscount.Client.ClientName;
			tags["ClientBonus"] = ReceiptDiscount == null ? new Money(0).ToString() : ReceiptDiscount.Client.ClientBonusSumma.ToString();
			return tags;
		}

		/// <summary>
		/// Ошибка печати документа оплаты ("" - нет)
		/// </summary>
		public string PrintErrorInfo { get; protected internal set; } = "";

		public MessageType PrintErrorMessageType
		{
			get { return MessageType.Error; }
		}

		public void ResetPrintErrorInfo(bool confirmed)
		{
			PrintErrorInfo = "";
		}

		/// <summary>
		/// Вопрос об ошибке чека ("" - нет)
		/// </summary>
		public string ReceiptErrorQuestionInfo { get; protected internal set; } = "";

		public void ResetReceiptErrorQuestionInfo(bool confirmed)
		{
			ReceiptErrorQuestionInfo = "";
		}

		/// <summary>
		/// Вопрос о чеке, который не удалось напечатать ("" - нет)
		/// </summary>
		public string PaymentQuestion { get; protected internal set; } = "";

		/// <summary>
		/// Ответ кассира на вопрос о ненапечатанном чеке
		/// </summary>
		public void ResetPaymentQuestion(PaymentQuestionAction action)
		{
			PaymentQuestion = "";
			CashDeskDomainService.GetUniqueInstance().ResetPaymentQuestion(this, action);
		}

		/// <summary>
		/// Сбросить данные окна оплаты при выходе из него
		/// </summary>
		public void ClearReceiptData()
		{
			NeedPayment = false;
			IsPaymentMode = false;
			PaymentQuestion = "";
			PrintErrorInfo = "";
			ReceiptErrorQuestionInfo = "";
		}
		#endregion

		/// <summary>
		/// Отменить оплаты чека (оплаты картой - на терминале) и вернуться к чеку
		/// </summary>
		public void CancelPayment()
		{
			CashDeskDomainService.GetUniqueInstance().CancelPayments(this);
			IsPaymentMode = false;
			OnStatusChanged();
		}

		/// <summary>
		/// Нужен гарантийный талон: в чеке есть товар с гарантией
		/// </summary>
		public bool NeedPrintWarranty
		{
			get
			{
				foreach (ReceiptItem item in items)
					if (!item.IsCancel && item.Article.WarrantyMonths > 0)
						return true;
				return false;
			}
		}
	}
}
