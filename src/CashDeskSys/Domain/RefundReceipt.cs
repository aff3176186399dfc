using System;
using System.Xml;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Чек возврата по чеку продажи из журнала. Напечатанный чек возврата записан в журнал
	/// со ссылкой на чек продажи (receipt - его номер) и причиной возврата (reason)
	/// </summary>
	public class RefundReceipt : Receipt
	{
		private readonly XmlElement original;
		private readonly TxtBinInfo reason;
		private bool isJournaled;

		/// <param name="original">документ журнала - чек продажи</param>
		/// <param name="reason">причина возврата</param>
		public RefundReceipt(XmlElement original, TxtBinInfo reason) : base(ReceiptType.Refund)
		{
			this.original = original;
			this.reason = reason;
			IsOpened = true;
			StatusChanged += RefundReceipt_StatusChanged;
		}

		/// <summary>
		/// Номер возвращаемого чека продажи
		/// </summary>
		public string OriginalNumber
		{
			get { return original.GetAttribute("number"); }
		}

		public TxtBinInfo Reason
		{
			get { return reason; }
		}

		/// <summary>
		/// Чек в режиме оплаты: оплатить можно только чек с выбранными позициями
		/// </summary>
		public new bool IsPaymentMode
		{
			get { return base.IsPaymentMode; }
			set
			{
				if (value && IsClear)
				{
					CashDeskDomainService.GetUniqueInstance().ShowDomainMessage(MessageType.Error, true, "Не выбраны позиции для возврата");
					return;
				}
				base.IsPaymentMode = value;
			}
		}

		/// <summary>
		/// Среди позиций есть маркированный товар: позиции выбираются по кодам маркировки
		/// </summary>
		public bool IsMarkRefund
		{
			get { return Array.Exists(RefundReceiptItems, i => i.IsNeedSi || i.IsNeedUkz || i.IsNeedSiOrUkz); }
		}

		/// <summary>
		/// Код маркировки уже отсканирован в этом чеке
		/// </summary>
		public bool ContainsRefundSi(string si)
		{
			return Array.Exists(RefundReceiptItems, i => i.Si == si);
		}

		/// <summary>
		/// Чек напечатан: ссылка на чек продажи и причина - в его документ журнала;
		/// отменён - экран возврата закрывается
		/// </summary>
		private void RefundReceipt_StatusChanged(object sender, EventArgs e)
		{
			CashDeskDomainService domainService = CashDeskDomainService.GetUniqueInstance();
			if (WasCanceled)
				domainService.ExitRefundReceipt();
			if (!IsPrinted || isJournaled)
				return;
			isJournaled = true;
			XmlElement document = domainService.Journal.Documents("Refund").FindLast(d => d.GetAttribute("number") == Number.ToString());
			document.SetAttribute("receipt", OriginalNumber);
			document.SetAttribute("reason", reason.Text);
			domainService.Journal.Save();
		}
	}
}
