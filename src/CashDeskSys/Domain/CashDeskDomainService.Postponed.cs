using System;
using System.Collections.Generic;

using QuaneRen.MP2003.CashDesk.CashDeskGUI;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Отложенные чеки: чек продажи откладывается со своим штрихкодом и загружается в слот по выбору или по штрихкоду
	/// </summary>
	public partial class CashDeskDomainService
	{
		/// <summary>
		/// Отложенный чек
		/// </summary>
		public class PostponedReceipt
		{
			private readonly Receipt receipt;
			private readonly DateTime time;
			private readonly string barcode;
			private readonly string cashierName;

			public PostponedReceipt(Receipt receipt, string barcode, string cashierName)
			{
				this.receipt = receipt;
				this.barcode = barcode;
				this.cashierName = cashierName;
				time = DateTime.Now;
			}

			/// <summary>
			/// Чек в том виде, в каком его отложили
			/// </summary>
			public Receipt Receipt { get { return receipt; } }
			public string ReceiptTime { get { return time.ToString("dd.MM.yyyy HH:mm"); } }
			public string SystemID { get { return barcode; } }
			public string Barcode { get { return barcode; } }
			public string CashierName { get { return cashierName; } }
		}

		private readonly List<PostponedReceipt> postponedReceipts = new List<PostponedReceipt>();
		private int postponedReceiptNumber;
		private ChoosePostponedReceiptForm choosePostponedReceiptForm;

		/// <summary>
		/// Ключ данных отложенного чека в ReceiptEnvironment: отложенный чек, из которого загружен чек слота
		/// </summary>
		public Guid PostEndReceiptOriginalDataKey
		{
			get { return new Guid("6f1c2a0e-3b1d-4c8e-9a55-2d7e0b1f4a10"); }
		}

		/// <summary>
		/// Отложить чек текущего слота: печатается талон со штрихкодом чека, слот освобождается
		/// </summary>
		public void SavePostponedReceipt()
		{
			Receipt receipt = Slots.CurrentReceipt;
			if (!receipt.IsOpen || receipt.ReceiptItemsWithoutCancel.Length == 0)
			{
				ShowDomainMessage(MessageType.Error, "В чеке нет позиций: откладывать нечего");
				return;
			}
			postponedReceiptNumber++;
			string barcode = "99" + CurrentCashProfile.CashDeskId.ToString("00") + postponedReceiptNumber.ToString("0000");
			string cashier = CurrentCashProfile.Cashier == null ? "" : CurrentCashProfile.Cashier.Name;
			receipt.ReceiptEnvironment.Remove(PostEndReceiptOriginalDataKey);
			postponedReceipts.Add(new PostponedReceipt(receipt, barcode, cashier));
			List<string> lines = new List<string>();
			lines.Add("Кассир: " + cashier);
			foreach (Receipt.ReceiptItem item in receipt.ReceiptItemsWithoutCancel)
				lines.Add(Line(item.ArticleName + " " + item.Count, item.Cost.ToString()));
			lines.Add(Line("ИТОГ", receipt.ReceiptSum.ToString()));
			lines.Add("Штрихкод: " + barcode);
			Printer.Print("ОТЛОЖЕННЫЙ ЧЕК", lines);
			Slots.CurrentReceipt = null;
			RefreshReceiptBody();
		}

		/// <summary>
		/// Список отложенных чеков для загрузки в текущий слот
		/// </summary>
		public void ChoosePostponedReceipt()
		{
			if (Slots.CurrentReceipt.IsOpen)
			{
				ShowDomainMessage(MessageType.Error, "В текущем слоте уже имеется открытый чек! Перейдите в другой слот, либо закройте текущий чек!");
				return;
			}
			if (postponedReceipts.Count == 0)
			{
				ShowDomainMessage(MessageType.Information, "Отложенных чеков нет");
				return;
			}
			choosePostponedReceiptForm = new ChoosePostponedReceiptForm();
			choosePostponedReceiptForm.PostponedReceipts = postponedReceipts.ToArray();
			choosePostponedReceiptForm.ChildShow(TopFormInfo);
		}

		/// <summary>
		/// Загрузить отложенный чек в текущий слот; он уходит из отложенных
		/// </summary>
		public void LoadPostponedReceipt(PostponedReceipt postponed)
		{
			CancelChoosePostponedReceipt();
			postponedReceipts.Remove(postponed);
			Receipt receipt = postponed.Receipt.Copy();
			receipt.ReceiptEnvironment[PostEndReceiptOriginalDataKey] = postponed;
			Slots.CurrentReceipt = receipt;
			RefreshReceiptBody();
		}

		/// <summary>
		/// Загрузить отложенный чек со штрихкодом barcode из показанных
		/// </summary>
		public void LoadPostponedReceiptByBarcode(PostponedReceipt[] receipts, string barcode)
		{
			PostponedReceipt postponed = Array.Find(receipts, r => r.Barcode == barcode);
			if (postponed == null)
				ShowDomainMessage(MessageType.Error, "Отложенный чек со штрихкодом " + barcode + " не найден");
			else
				LoadPostponedReceipt(postponed);
		}

		public void CancelChoosePostponedReceipt()
		{
			if (choosePostponedReceiptForm != null)
				choosePostponedReceiptForm.ChildHide();
			choosePostponedReceiptForm = null;
		}

		/// <summary>
		/// Вернуть загруженный отложенный чек в отложенные таким, каким его отложили; слот освобождается
		/// </summary>
		public void CancelPostponedReceipt()
		{
			object postponed;
			if (!Slots.CurrentReceipt.ReceiptEnvironment.TryGetValue(PostEndReceiptOriginalDataKey, out postponed))
				return;
			postponedReceipts.Add((PostponedReceipt)postponed);
			Slots.CurrentReceipt = null;
			RefreshReceiptBody();
		}
	}
}
