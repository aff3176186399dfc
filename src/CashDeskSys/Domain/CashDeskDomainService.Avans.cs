using System;
using System.Collections.Generic;
using System.Xml;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Авансовые чеки: печать штрихкода аванса, поиск авансового чека, выдача оплаченных товаров
	/// </summary>
	public partial class CashDeskDomainService
	{
		private AvansNumberEnterForm avansNumberEnterForm;
		private AvansReceiptBodyForm avansReceiptBodyForm;

		/// <summary>
		/// Выдача по авансовому чеку: ввод штрихкода чека
		/// </summary>
		public void EnterAvansReceipt()
		{
			avansNumberEnterForm = new AvansNumberEnterForm();
			avansNumberEnterForm.ChildShow(TopFormInfo);
		}

		/// <summary>
		/// Найти авансовый чек по штрихкоду и показать его позиции: выдать можно оплаченное и ещё не выданное
		/// </summary>
		public void FindAvansReceipt(string barcode)
		{
			XmlElement document = Journal.Documents("Avans").Find(d => d.GetAttribute("barcode") == barcode);
			if (document == null)
			{
				ShowDomainMessage(MessageType.Error, true, "Авансовый чек со штрихкодом " + barcode + " не найден");
				return;
			}
			AvansReceipt receipt = new AvansReceipt(document);
			foreach (XmlElement item in document.SelectNodes("item"))
			{
				Quantity paid = JournalQuantity(item, "count");
				Quantity given = item.HasAttribute("out") ? JournalQuantity(item, "out") : paid.EmptyQuantity;
				Receipt.OfflineReceiptItem offline = new Receipt.OfflineReceiptItem(receipt, RefundArticle(item), Kopecks(item, "price"),
					new Quantity(paid.Amount - given.Amount, paid.Type, paid.PartialType));
				offline.AvansOutCount = given;
				receipt.AddAvansItem(offline, item);
			}
			Market.AvansReceipt = receipt;
			avansNumberEnterForm.ChildHide();
			avansReceiptBodyForm = new AvansReceiptBodyForm();
			avansReceiptBodyForm.ChildShow(TopFormInfo);
		}

		/// <summary>
		/// Выйти из авансового чека без выдачи
		/// </summary>
		public void AvansReceiptBodyCancel()
		{
			Market.AvansReceipt = null;
			avansReceiptBodyForm.ChildHide();
		}

		/// <summary>
		/// Напечатать по авансовому чеку, что выдано и что осталось выдать
		/// </summary>
		public void PrintAvansOutReceipt(IntPtr windowHandle)
		{
			AvansReceipt receipt = Market.AvansReceipt;
			List<string> lines = AvansHeader(receipt);
			foreach (Receipt.OfflineReceiptItem item in receipt.RefundReceiptItems)
			{
				lines.Add(item.ArticleName);
				lines.Add(string.Format("   выдано {0}, осталось {1} {2}", item.AvansOutCount, item.Count, item.UnitName));
			}
			Printer.Print("ВЫДАЧА ПО АВАНСОВОМУ ЧЕКУ", lines);
		}

		/// <summary>
		/// Выдать выбранные товары авансового чека: печать зачёта аванса, выданное - в журнал
		/// </summary>
		public void AcceptAvansReceipt()
		{
			AvansReceipt receipt = Market.AvansReceipt;
			if (receipt.IsClear)
			{
				ShowDomainMessage(MessageType.Error, true, "Не выбраны товары для выдачи");
				return;
			}
			List<string> lines = AvansHeader(receipt);
			foreach (Receipt.ReceiptItem item in receipt.ReceiptItems)
			{
				lines.Add(item.ArticleName);
				lines.Add(Line("   " + item.Count + " x " + item.Price, "= " + item.TotalCost));
			}
			lines.Add(new string('-', LineWidth));
			lines.Add(Line("ЗАЧТЕНО АВАНСОМ", receipt.ReceiptSum.ToString()));
			Printer.Print("ЗАЧЕТ АВАНСА", lines);
			receipt.WriteAvansOut();
			Journal.Save();
			Market.AvansReceipt = null;
		}

		/// <summary>
		/// Количество позиции журнала (атрибут count или out)
		/// </summary>
		private static Quantity JournalQuantity(XmlElement item, string attribute)
		{
			return new Quantity(long.Parse(item.GetAttribute(attribute)),
				(Quantity.QuantityTypes)Enum.Parse(typeof(Quantity.QuantityTypes), item.GetAttribute("type")), Quantity.PartialTypes.Никакой);
		}

		private List<string> AvansHeader(AvansReceipt receipt)
		{
			List<string> lines = new List<string>();
			lines.Add(string.Format("Авансовый чек N {0} от {1:dd.MM.yyyy}", receipt.Document.GetAttribute("number"),
				DateTime.Parse(receipt.Document.GetAttribute("date"))));
			lines.Add("Штрихкод аванса: " + receipt.Document.GetAttribute("barcode"));
			return lines;
		}

		/// <summary>
		/// Штрихкод авансового чека: торговый зал, касса, смена, номер чека
		/// </summary>
		private string AvansBarcode(int number)
		{
			return string.Format("{0:D2}{1:D2}{2:D4}{3:D6}", CurrentCashProfile.SareaId, CurrentCashProfile.CashDeskId, Printer.ZReportNumber + 1, number);
		}

		/// <summary>
		/// Строка авансового чека со штрихкодом, по которому кассир найдёт чек при выдаче товара
		/// </summary>
		private IEnumerable<string> AvansLines(Receipt receipt)
		{
			if (receipt.IsAvans)
				yield return "Штрихкод аванса: " + AvansBarcode(Printer.DocumentNumber + 1);
		}

		/// <summary>
		/// Документ Avans журнала хранит штрихкод чека (barcode)
		/// </summary>
		private void JournalAvans(Receipt receipt, XmlElement document, int number)
		{
			if (receipt.IsAvans)
				document.SetAttribute("barcode", AvansBarcode(number));
		}
	}
}
