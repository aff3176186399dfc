using System;
using System.Collections.Generic;
using System.Xml;

using QuaneRen.Devices.BankTerminals;
using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.Globals.Exceptions;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Аннулирование закрытого чека продажи текущей смены
	/// </summary>
	public partial class CashDeskDomainService
	{
		/// <summary>
		/// Данные поиска аннулируемого чека
		/// </summary>
		public class NulabelReceiptFindData
		{
			/// <summary>
			/// Номер чека (номер документа принтера)
			/// </summary>
			public string FiscalNumber { get; set; }
		}

		private FindNulabelReceiptForm findNulabelReceiptForm;

		/// <summary>
		/// Причина аннулирования
		/// </summary>
		public TxtBinInfo NulabelReason { get; set; }

		/// <summary>
		/// Начать аннулирование: номер чека и причина
		/// </summary>
		public void EnterNulabelReceipt()
		{
			findNulabelReceiptForm = new FindNulabelReceiptForm();
			findNulabelReceiptForm.ChildShow(TopFormInfo);
		}

		/// <summary>
		/// Выбрать причину аннулирования (data/Reasons.xml, class="NulabelReason")
		/// </summary>
		public void NulabelReasonEnter()
		{
			TxtBinInfo[] reasons = Reasons(TxtBinCls.NulabelReason);
			SalesExtInfoParameter parameter = new SalesExtInfoParameter(default(SalesExtKeys), "Причина аннулирования",
				SalesExtParameterDataType.List, Array.ConvertAll(reasons, r => r.Text));
			if (NulabelReason != null && NulabelReason.Text != "")
				parameter.Value = NulabelReason.Text;
			ReceiptSalesExtParamsForm form = new ReceiptSalesExtParamsForm();
			form.Title = "Причина аннулирования";
			form.SalesExtParameters = new SalesExtInfoParameter[] { parameter };
			form.ChildShow(TopFormInfo);
			TxtBinInfo reason = Array.Find(reasons, r => r.Text == (string)parameter.Value);
			if (form.IsOk && reason != null)
				NulabelReason = reason;
		}

		/// <summary>
		/// Найти чек продажи текущей смены и показать его для аннулирования; false - чек не найден.
		/// Аннулированный или возвращённый чек аннулировать нельзя
		/// </summary>
		public bool FindNulabel(NulabelReceiptFindData data)
		{
			string z = (Printer.ZReportNumber + 1).ToString();
			XmlElement receipt = Journal.Documents("Sell").Find(d => d.GetAttribute("number") == data.FiscalNumber && d.GetAttribute("z") == z);
			if (receipt == null)
				return false;
			if (Journal.Documents("Nulabel").Exists(d => d.GetAttribute("receipt") == data.FiscalNumber))
				throw new MPDomainException("Чек N " + data.FiscalNumber + " уже аннулирован");
			if (Journal.Documents("Refund").Exists(d => d.GetAttribute("receipt") == data.FiscalNumber))
				throw new MPDomainException("По чеку N " + data.FiscalNumber + " был возврат: аннулирование невозможно");
			NulabelReceipt nulabel = new NulabelReceipt(receipt, NulabelReason ?? new TxtBinInfo(0, TxtBinCls.NulabelReason, 0, ""));
			foreach (XmlElement item in receipt.SelectNodes("item"))
			{
				Receipt.OfflineReceiptItem offline = new Receipt.OfflineReceiptItem(nulabel, RefundArticle(item), Kopecks(item, "price"), JournalQuantity(item, "count"));
				// скидка позиции: аннулируется оплаченная сумма (sum), а не цена (price) на количество
				Money discount = offline.Price * offline.Count - Kopecks(item, "sum");
				if (discount > new Money(0))
					offline.ReceiptItem.SetManualDiscount(new DiscValues("Скидка", "", "") { ManualMoney = discount });
				nulabel.AddRefundItem(offline);
			}
			nulabel.SetMaxAllNulabelItems();
			XmlElement payment = (XmlElement)receipt.SelectSingleNode("payment");
			if (payment != null)
				nulabel.CurrentPaymentType = (CashDeskPaymentType)Enum.Parse(typeof(CashDeskPaymentType), payment.GetAttribute("type"));
			Market.NulabelReceipt = nulabel;
			findNulabelReceiptForm.ChildHide();
			new NulabelBodyForm().ChildShow(TopFormInfo);
			return true;
		}

		/// <summary>
		/// Завершить чек аннулирования
		/// </summary>
		public void ExitNulabelReceipt()
		{
			Market.NulabelReceipt = null;
		}

		/// <summary>
		/// Строки чека аннулирования: аннулируемый чек и причина
		/// </summary>
		private IEnumerable<string> NulabelLines(Receipt receipt)
		{
			NulabelReceipt nulabel = receipt as NulabelReceipt;
			if (nulabel == null)
				yield break;
			yield return "Аннулирован чек N " + nulabel.OriginalNumber;
			if (nulabel.Reason != null && nulabel.Reason.Text != "")
				yield return "Причина: " + nulabel.Reason.Text;
		}

		/// <summary>
		/// Документ Nulabel журнала ссылается на аннулированный чек (receipt) и хранит причину (reason)
		/// </summary>
		private void JournalNulabel(Receipt receipt, XmlElement document)
		{
			NulabelReceipt nulabel = receipt as NulabelReceipt;
			if (nulabel == null)
				return;
			document.SetAttribute("receipt", nulabel.OriginalNumber);
			if (nulabel.Reason != null && nulabel.Reason.Text != "")
				document.SetAttribute("reason", nulabel.Reason.Text);
		}
	}
}
