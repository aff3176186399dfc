using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

using QuaneRen.Devices;
using QuaneRen.Devices.ExtReceiptSystem;
using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Доменный сервис кассы: экран продажи, позиции чека, поиск товара, копия чека
	/// </summary>
	public partial class CashDeskDomainService
	{
		private ReceiptBodyForm receiptBodyForm;
		private FindArtDataSet findArt;
		private GrpInfo currentChooseArtGroup;

		#region Sale screen
		/// <summary>
		/// Показать экран продажи (чек текущего слота)
		/// </summary>
		public void EnterReceiptBody()
		{
			// The sale form is reused; it is recreated only when missing or disposed.
			if (receiptBodyForm == null || receiptBodyForm.IsDisposed)
				receiptBodyForm = new ReceiptBodyForm();
			receiptBodyForm.ChildShow(TopFormInfo);
		}

		/// <summary>
		/// Выйти с экрана продажи; открытые чеки остаются в слотах
		/// </summary>
		public void ExitReceiptBody()
		{
			// While an order is shown, exit leaves only the order and the sale screen stays open.
			if (orderForm != null && orderForm.IsShowed)
			{
				ExitOrder();
				return;
			}
			if (receiptBodyForm != null)
				receiptBodyForm.ChildHide();
		}

		/// <summary>
		/// Обновить экран продажи после изменения чека другим экраном
		/// </summary>
		public void RefreshReceiptBody()
		{
			if (receiptBodyForm != null && receiptBodyForm.Visible)
				receiptBodyForm.RefreshFormData();
		}
		#endregion

		#region Receipt items
		/// <summary>
		/// Выбрать одну из упаковок товара (код подходит к нескольким)
		/// </summary>
		public Article ChooseArticle(Article[] articles)
		{
			ChooseArticleForm form = new ChooseArticleForm();
			form.Articles = articles;
			form.ChildShow(TopFormInfo);
			return form.Article;
		}

		/// <summary>
		/// Количество позиции плюс одна штука
		/// </summary>
		public void ReceiptItemPlusOne(Receipt.ReceiptItem item)
		{
			ChangeCount(item, 1);
		}

		/// <summary>
		/// Количество позиции минус одна штука (не меньше одной)
		/// </summary>
		public void ReceiptItemMinusOne(Receipt.ReceiptItem item)
		{
			ChangeCount(item, -1);
		}

		private void ChangeCount(Receipt.ReceiptItem item, int delta)
		{
			if (item.IsCancel)
				return;
			if (item.Count.Type == Quantity.QuantityTypes.Weight)
			{
				ShowDomainMessage(MessageType.Error, true, "Вес товара вводится в карточке позиции");
				return;
			}
			// The count must stay at least one: amount 1 with delta -1 gives 0 and is refused.
			// Type and PartialType are kept. A cancelled item is left unchanged without a message.
			if (item.Count.Amount + delta < 1)
			{
				ShowDomainMessage(MessageType.Error, true, "Количество не может быть меньше одной штуки");
				return;
			}
			SetReceiptItemCount(item, new Quantity(item.Count.Amount + delta, item.Count.Type, item.Count.PartialType));
		}

		/// <summary>
		/// Количество позиции, введённое кассиром
		/// </summary>
		public void SetReceiptItemCount(Receipt.ReceiptItem item, Quantity count)
		{
			item.Count = count;
			item.Receipt.OnStatusChanged();
		}

		/// <summary>
		/// Экран отмены позиции текущего чека
		/// </summary>
		public void CancelReceiptItemEnter()
		{
			new CancelReceiptItemForm().ChildShow(TopFormInfo);
		}

		/// <summary>
		/// Отменить позицию чека (сторно)
		/// </summary>
		public void CancelReceiptItem(Receipt.ReceiptItem item, bool isModificator)
		{
			// Restaurant items go through order cancellation. Other items stay in the receipt and
			// are only marked cancelled.
			if (item.Receipt is RestaurantReceipt)
			{
				CancelOrderItem((RestaurantReceipt)item.Receipt, item);
				return;
			}
			item.IsCancel = true;
			item.Receipt.OnStatusChanged();
		}

		/// <summary>
		/// Отменить чек целиком: позиции отменяются, чек убирается (в слоте начнётся новый)
		/// </summary>
		public void CancelReceipt(Receipt receipt)
		{
			// For a restaurant order the cancel is only queued on the UI thread, so the order
			// still exists when this returns.
			if (receipt is RestaurantReceipt)
			{
				// заказ отменяется, когда экран отмены закрылся: причина отмены спрашивается своим окном
				MainForm.BeginInvoke((MethodInvoker)delegate { CancelOrder((RestaurantReceipt)receipt); });
				return;
			}
			CancelItemsAndPayments(receipt);
			// Only the first of the three references holding this receipt is cleared.
			// OnStatusChanged runs last, after that reference is gone.
			if (receipt == slots.CurrentReceipt)
				slots.CurrentReceipt = null;
			else if (receipt == market.RefundReceipt)
				market.RefundReceipt = null;
			else if (receipt == market.NulabelReceipt)
				market.NulabelReceipt = null;
			receipt.OnStatusChanged();
		}

		/// <summary>
		/// Отменить оплаты чека (картой - на терминале) и все его позиции
		/// </summary>
		private void CancelItemsAndPayments(Receipt receipt)
		{
			// Payments go first. If CancelPayments throws, no item is marked cancelled and the
			// receipt stays open.
			CancelPayments(receipt);
			foreach (Receipt.ReceiptItem item in receipt.Items)
				item.IsCancel = true;
			receipt.IsOpened = false;
			receipt.WasCanceled = true;
		}
		#endregion

		#region Article search
		/// <summary>
		/// Экран поиска товара по названию
		/// </summary>
		public void FindArticleEnter()
		{
			new FindArticleForm().ChildShow(TopFormInfo);
		}

		/// <summary>
		/// Начать поиск: таблица всех товаров
		/// </summary>
		public DataTable BeginFindArt()
		{
			findArt = new FindArtDataSet();
			FindArt("");
			return findArt.FINDART;
		}

		/// <summary>
		/// Оставить в таблице поиска товары, в названии которых есть строка
		/// </summary>
		public void FindArt(string namePart)
		{
			// BeginFindArt must run first; before it and after EndFindArt findArt is null. The
			// same table is refilled in place, so anything bound to it sees the new rows. An
			// article without a price is listed at 0, and a non-numeric code throws.
			findArt.FINDART.Rows.Clear();
			foreach (Article article in Catalogue.FindByName(namePart))
				findArt.FINDART.Rows.Add(int.Parse(article.ArticleCode), article.ArticleCode, article.ArticleName,
					article.PackName, article.Price == null ? 0 : article.Price.DecimalAmount, 0m);
		}

		public void EndFindArt()
		{
			findArt = null;
		}

		/// <summary>
		/// Сенсорный выбор товара по группам
		/// </summary>
		public void ChooseFullArticleEnter()
		{
			new ChooseFullArticleForm().ChildShow(TopFormInfo);
		}

		public delegate void ChooseArtGrpTreeChangedEventHandler(object sender, EventArgs e);

		/// <summary>
		/// Сменилась группа, товары которой выбираются
		/// </summary>
		public event ChooseArtGrpTreeChangedEventHandler ChooseArtGrpTreeChanged;

		/// <summary>
		/// Группа, товары которой выбираются (null - корень)
		/// </summary>
		public GrpInfo CurrentChooseArtGroup
		{
			get { return currentChooseArtGroup; }
			set
			{
				// The event fires on every set, even when the group is the same.
				currentChooseArtGroup = value;
				if (ChooseArtGrpTreeChanged != null)
					ChooseArtGrpTreeChanged(this, EventArgs.Empty);
			}
		}

		private int CurrentGroupId
		{
			// The root maps to 0, so top-level groups and articles are those with parent or group
			// 0.
			get { return currentChooseArtGroup == null ? 0 : currentChooseArtGroup.GrpId; }
		}

		/// <summary>
		/// Подгруппы текущей группы
		/// </summary>
		public GrpInfo[] CurrentGroups
		{
			get
			{
				List<GrpInfo> groups = new List<GrpInfo>();
				foreach (XmlElement group in Catalogue.Groups)
					if (new GrpInfo(group).ParentId == CurrentGroupId)
						groups.Add(new GrpInfo(group));
				return groups.ToArray();
			}
		}

		/// <summary>
		/// Товары текущей группы, по одному на упаковку
		/// </summary>
		public ArtFullScoInfo[] CurrentArticles
		{
			get
			{
				List<ArtFullScoInfo> articles = new List<ArtFullScoInfo>();
				// One entry per element of Units: an article with three gives three entries.
				foreach (Article article in Catalogue.Articles)
					if (article.GroupId == CurrentGroupId)
						foreach (Article.Package unit in article.Units)
							articles.Add(new ArtFullScoInfo(article, unit));
				return articles.ToArray();
			}
		}

		/// <summary>
		/// Перейти к родительской группе
		/// </summary>
		public void GoParentGrp()
		{
			// At the root, or when no group has the parent id, the result is null, i.e. the root.
			// With duplicate ids the last match wins.
			GrpInfo parent = null;
			if (currentChooseArtGroup != null)
				foreach (XmlElement group in Catalogue.Groups)
					if (new GrpInfo(group).GrpId == currentChooseArtGroup.ParentId)
						parent = new GrpInfo(group);
			CurrentChooseArtGroup = parent;
		}
		#endregion

		#region Receipt copy
		/// <summary>
		/// Номер последнего закрытого чека ("" - чеков нет)
		/// </summary>
		public string LastRecNum
		{
			get
			{
				List<XmlElement> receipts = ClosedReceipts;
				// "Last" means last in journal order, not the highest number.
				return receipts.Count == 0 ? "" : receipts[receipts.Count - 1].GetAttribute("number");
			}
		}

		private List<XmlElement> ClosedReceipts
		{
			get
			{
				// Only these four kinds count, so Copy entries never change LastRecNum.
				return Journal.Documents(null).FindAll(d => Array.IndexOf(
					new string[] { "Sell", "Refund", "Nulabel", "Avans" }, d.GetAttribute("kind")) >= 0);
			}
		}

		/// <summary>
		/// Напечатать копию закрытого чека по номеру (null - последнего)
		/// </summary>
		public void PrintCopyReceipt(int? number)
		{
			string wanted = number.HasValue ? number.Value.ToString() : LastRecNum;
			// When a number repeats in the journal, the last receipt with it in journal order is
			// copied.
			XmlElement receipt = ClosedReceipts.FindLast(d => d.GetAttribute("number") == wanted);
			if (receipt == null)
			{
				ShowDomainMessage(MessageType.Error, true, "Чек с номером " + wanted + " не найден");
				return;
			}
			string[] kinds = { "Sell", "Продажа", "Refund", "Возврат прихода", "Nulabel", "Аннулирование", "Avans", "Аванс" };
			List<string> lines = new List<string>();
			// The label is the entry right after the kind code: "Refund" at 2 gives "Возврат
			// прихода" at 3. ClosedReceipts keeps only these four kinds, so the lookup always
			// finds one.
			lines.Add(string.Format("{0} N {1} от {2}", kinds[Array.IndexOf(kinds, receipt.GetAttribute("kind")) + 1], wanted,
				DateTime.Parse(receipt.GetAttribute("date")).ToString("dd.MM.yyyy HH:mm")));
			foreach (XmlElement item in receipt.SelectNodes("item"))
			{
				Quantity count = new Quantity(long.Parse(item.GetAttribute("count")),
					(Quantity.QuantityTypes)Enum.Parse(typeof(Quantity.QuantityTypes), item.GetAttribute("type")), Quantity.PartialTypes.Никакой);
				lines.Add(item.GetAttribute("name"));
				lines.Add(Line("   " + count + " x " + Kopecks(item, "price"), "= " + Kopecks(item, "sum")));
			}
			lines.Add(new string('-', LineWidth));
			lines.Add(Line("ИТОГ", Kopecks(receipt, "sum").ToString()));
			foreach (XmlElement payment in receipt.SelectNodes("payment"))
				lines.Add(Line(PaymentTypeName((CashDeskPaymentType)Enum.Parse(typeof(CashDeskPaymentType), payment.GetAttribute("type"))),
					Kopecks(payment, "sum").ToString()));
			// Printing comes before the journal entry, so a print that throws leaves no Copy
			// record.
			int copyNumber = Printer.Print("КОПИЯ ЧЕКА", lines);
			XmlElement copy = Journal.NewDocument("Copy");
			copy.SetAttribute("number", copyNumber.ToString());
			copy.SetAttribute("receipt", wanted);
			copy.SetAttribute("cashier", CurrentCashProfile.Cashier.CashierId.ToString());
			copy.SetAttribute("sum", receipt.GetAttribute("sum"));
			// The copy is booked to the next Z report: ZReportNumber 41 records z = "42".
			copy.SetAttribute("z", (Printer.ZReportNumber + 1).ToString());
			Journal.Add(copy);
		}

		private static Money Kopecks(XmlElement element, string attribute)
		{
			return new Money(decimal.Parse(element.GetAttribute(attribute), CultureInfo.InvariantCulture));
		}
		#endregion

		#region Keyboards
		/// <summary>
		/// Экранная клавиатура для числа, количества
		/// </summary>
		public void VirtualNumberKeyboard(int number)
		{
			VirtualKeyboard(false);
		}

		public void VirtualQuantityKeyboard(Quantity quantity)
		{
			VirtualKeyboard(false);
		}
		#endregion

		#region Warranty
		/// <summary>
		/// Гарантийный талон на позицию (с карточки позиции)
		/// </summary>
		public void PrintReceiptItemWarrany(Receipt.ReceiptItem item, IntPtr owner)
		{
			PrintDocument(item.Receipt, "ГАРАНТИЙНЫЙ ТАЛОН", WarrantyLines(item));
		}
		#endregion
	}
}
