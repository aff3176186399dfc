using System;
using System.Collections.Generic;
using System.Xml;

using QuaneRen.Devices.BankTerminals;
using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Возврат: поиск чека продажи в журнале, выбор позиций, чек возврата
	/// </summary>
	public partial class CashDeskDomainService
	{
		private RefundReceiptCaption[] foundRefundReceipts = new RefundReceiptCaption[0];
		private ChooseRefundForm chooseRefundForm;
		private RefundBodyForm refundBodyForm;

		/// <summary>
		/// Условия поиска чека продажи для возврата; незаданное условие (пустая строка, 0,
		/// new DateTime(0)) - любое значение
		/// </summary>
		public class RefundReceiptFindData
		{
			/// <summary>
			/// Штрихкод чека (номер чека); заданный - единственное условие
			/// </summary>
			public string Barcode { get; set; }

			/// <summary>
			/// Номер чека (номер документа принтера)
			/// </summary>
			public string FiscalNumber { get; set; }

			/// <summary>
			/// Номер чека в системе (у кассы - тот же номер документа)
			/// </summary>
			public int SystemNumber { get; set; }

			public int CashDeskId { get; set; }
			public int SareaId { get; set; }

			/// <summary>
			/// День продажи
			/// </summary>
			public DateTime ReceiptDate { get; set; }

			/// <summary>
			/// Период продажи: с какого дня
			/// </summary>
			public DateTime RangeDate1 { get; set; }

			/// <summary>
			/// Период продажи: по какой день
			/// </summary>
			public DateTime RangeDate2 { get; set; }

			/// <summary>
			/// Код или штрихкод товара, который есть в чеке
			/// </summary>
			public string ArtBarcode { get; set; }
		}

		/// <summary>
		/// Экран поиска чека продажи для возврата
		/// </summary>
		public void FindRefundReceipt()
		{
			new FindRefundReceiptForm().ChildShow(TopFormInfo);
		}

		/// <summary>
		/// Причина возврата
		/// </summary>
		public TxtBinInfo RefundReason { get; set; }

		/// <summary>
		/// Выбрать причину возврата (data/Reasons.xml, class="RefundReason")
		/// </summary>
		public void RefundReasonEnter()
		{
			TxtBinInfo[] reasons = Reasons(TxtBinCls.RefundReason);
			SalesExtInfoParameter parameter = new SalesExtInfoParameter(default(SalesExtKeys), "Причина возврата",
				SalesExtParameterDataType.List, Array.ConvertAll(reasons, r => r.Text));
			if (RefundReason != null && RefundReason.Text != "")
				parameter.Value = RefundReason.Text;
			ReceiptSalesExtParamsForm form = new ReceiptSalesExtParamsForm();
			form.Title = "Причина возврата";
			form.SalesExtParameters = new SalesExtInfoParameter[] { parameter };
			form.ChildShow(TopFormInfo);
			TxtBinInfo reason = Array.Find(reasons, r => r.Text == (string)parameter.Value);
			if (form.IsOk && reason != null)
				RefundReason = reason;
		}

		/// <summary>
		/// Найти закрытые чеки продажи: один найденный открывается для возврата,
		/// из нескольких кассир выбирает (FoudRefundReceipts)
		/// </summary>
		/// <returns>false - чек не найден</returns>
		public bool FindRefund(RefundReceiptFindData data)
		{
			List<RefundReceiptCaption> found = new List<RefundReceiptCaption>();
			foreach (XmlElement document in Journal.Documents("Sell"))
				if (IsRefundFound(document, data))
					found.Add(new RefundReceiptCaption(document, CurrentCashProfile.CashDeskId, CurrentCashProfile.SareaId));
			foundRefundReceipts = found.ToArray();
			if (found.Count == 0)
				return false;
			if (found.Count == 1)
			{
				LoadRefundReceipt(found[0]);
				return true;
			}
			chooseRefundForm = new ChooseRefundForm();
			chooseRefundForm.ChildShow(TopFormInfo);
			return true;
		}

		private bool IsRefundFound(XmlElement document, RefundReceiptFindData data)
		{
			string number = document.GetAttribute("number");
			if (Journal.Documents("Nulabel").Exists(d => d.GetAttribute("receipt") == number))
				return false;
			if (!string.IsNullOrEmpty(data.Barcode))
				return number == data.Barcode;
			DateTime date = DateTime.Parse(document.GetAttribute("date")).Date;
			if (!string.IsNullOrEmpty(data.FiscalNumber) && number != data.FiscalNumber)
				return false;
			if (data.SystemNumber != 0 && number != data.SystemNumber.ToString())
				return false;
			if (data.CashDeskId != 0 && data.CashDeskId != CurrentCashProfile.CashDeskId)
				return false;
			if (data.SareaId != 0 && data.SareaId != CurrentCashProfile.SareaId)
				return false;
			if (data.ReceiptDate.Ticks != 0 && date != data.ReceiptDate.Date)
				return false;
			if (data.RangeDate1.Ticks != 0 && date < data.RangeDate1.Date)
				return false;
			if (data.RangeDate2.Ticks != 0 && date > data.RangeDate2.Date)
				return false;
			if (!string.IsNullOrEmpty(data.ArtBarcode))
			{
				Article article = Catalogue.Find(data.ArtBarcode);
				string code = article == null ? data.ArtBarcode : article.ArticleCode;
				foreach (XmlElement item in document.SelectNodes("item"))
					if (item.GetAttribute("code") == code)
						return true;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Чеки, найденные для возврата
		/// </summary>
		public RefundReceiptCaption[] FoudRefundReceipts
		{
			get { return foundRefundReceipts; }
		}

		/// <summary>
		/// Открыть экран возврата по чеку продажи. Позиции можно вернуть в количестве,
		/// проданном минус возвращённое прежними чеками возврата этого чека; позиция, от которой ничего
		/// не осталось, не предлагается
		/// </summary>
		public void LoadRefundReceipt(RefundReceiptCaption caption)
		{
			XmlElement original = caption.Document;
			RefundReceipt receipt = new RefundReceipt(original, RefundReason ?? new TxtBinInfo(0, TxtBinCls.RefundReason, 0, ""));
			Dictionary<string, long> returned = ReturnedCounts(caption.FiscalNumber);
			foreach (XmlElement item in original.SelectNodes("item"))
			{
				string code = item.GetAttribute("code");
				Quantity sold = new Quantity(long.Parse(item.GetAttribute("count")), QuantityType(item), Quantity.PartialTypes.Никакой);
				long back;
				returned.TryGetValue(code, out back);
				back = Math.Min(back, sold.Amount);
				if (back > 0)
					returned[code] -= back;
				if (sold.Amount > back)
					receipt.AddRefundItem(new Receipt.OfflineReceiptItem(receipt, RefundArticle(item), Kopecks(item, "price"),
						new Quantity(sold.Amount - back, sold.Type, sold.PartialType)));
			}
			if (receipt.RefundReceiptItems.Length == 0)
			{
				ShowDomainMessage(MessageType.Error, true, "Чек N " + caption.FiscalNumber + " уже возвращён полностью");
				return;
			}
			XmlElement payment = (XmlElement)original.SelectSingleNode("payment");
			if (payment != null)
				receipt.RefundPaymentType = (CashDeskPaymentType)Enum.Parse(typeof(CashDeskPaymentType), payment.GetAttribute("type"));
			if (chooseRefundForm != null && chooseRefundForm.IsShowed)
				chooseRefundForm.ChildHide();
			market.RefundReceipt = receipt;
			// экран возврата - новый для каждого чека: скрытый прежний не встаёт поверх нового экрана поиска
			if (refundBodyForm != null)
				refundBodyForm.Dispose();
			refundBodyForm = new RefundBodyForm();
			refundBodyForm.ChildShow(TopFormInfo);
		}

		/// <summary>
		/// Количество, возвращённое прежними чеками возврата чека продажи, по кодам товаров
		/// </summary>
		private Dictionary<string, long> ReturnedCounts(string number)
		{
			Dictionary<string, long> returned = new Dictionary<string, long>();
			foreach (XmlElement refund in Journal.Documents("Refund"))
			{
				if (refund.GetAttribute("receipt") != number)
					continue;
				foreach (XmlElement item in refund.SelectNodes("item"))
				{
					long count;
					returned.TryGetValue(item.GetAttribute("code"), out count);
					returned[item.GetAttribute("code")] = count + long.Parse(item.GetAttribute("count"));
				}
			}
			return returned;
		}

		/// <summary>
		/// Товар позиции чека продажи: из справочника или, если его там уже нет, из журнала
		/// </summary>
		private Article RefundArticle(XmlElement item)
		{
			Article article = Catalogue.Find(item.GetAttribute("code"));
			if (article != null)
				return article;
			XmlElement data = item.OwnerDocument.CreateElement("article");
			data.SetAttribute("code", item.GetAttribute("code"));
			data.SetAttribute("name", item.GetAttribute("name"));
			data.SetAttribute("price", item.GetAttribute("price"));
			data.SetAttribute("group", "0");
			if (QuantityType(item) == Quantity.QuantityTypes.Weight)
				data.SetAttribute("weight", "true");
			return new Article(data);
		}

		private static Quantity.QuantityTypes QuantityType(XmlElement item)
		{
			return (Quantity.QuantityTypes)Enum.Parse(typeof(Quantity.QuantityTypes), item.GetAttribute("type"));
		}

		/// <summary>
		/// Завершить чек возврата: чек убирается, экран возврата закрывается
		/// </summary>
		public void ExitRefundReceipt()
		{
			market.RefundReceipt = null;
			if (refundBodyForm != null && refundBodyForm.IsShowed)
				refundBodyForm.ChildHide();
		}

		/// <summary>
		/// Выйти из чека возврата: чек возврата существует только на своём экране
		/// </summary>
		public void ExitRefundReceiptBody()
		{
			ExitRefundReceipt();
		}
	}
}
