using QuaneRen.MP2003.CashDesk.Globals;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Слоты продажи: несколько чеков продажи, открытых одновременно
	/// </summary>
	public partial class ReceiptSlots
	{
		private readonly Receipt[] receipts;
		private int currentSlotNumber;

		public ReceiptSlots()
		{
			receipts = new Receipt[System.Math.Max(1, CashProfile.GetUniqueInstance().Parameters.SlotCount)];
		}

		public int SlotCount
		{
			get { return receipts.Length; }
		}

		/// <summary>
		/// Номер текущего слота (с нуля)
		/// </summary>
		public int CurrentSlotNumber
		{
			get { return currentSlotNumber; }
			set { currentSlotNumber = value; }
		}

		/// <summary>
		/// Чек текущего слота (в пустом слоте заводится новый чек продажи; null - убрать чек из слота)
		/// </summary>
		public Receipt CurrentReceipt
		{
			get { return receipts[currentSlotNumber] ?? (receipts[currentSlotNumber] = new Receipt(Receipt.ReceiptType.Sell)); }
			set { receipts[currentSlotNumber] = value; }
		}

		/// <summary>
		/// Число слотов, в которых есть чек
		/// </summary>
		public int ReceiptCount
		{
			get
			{
				int count = 0;
				foreach (Receipt receipt in receipts)
					if (receipt != null)
						count++;
				return count;
			}
		}

		/// <summary>
		/// Есть ли открытый чек в каждом слоте
		/// </summary>
		public bool[] OpenReceiptsInfo
		{
			get
			{
				bool[] info = new bool[receipts.Length];
				for (int i = 0; i < receipts.Length; i++)
					info[i] = receipts[i] != null && receipts[i].IsOpen;
				return info;
			}
		}

		public void NextReceipt()
		{
			currentSlotNumber = (currentSlotNumber + 1) % receipts.Length;
		}

		public void PreviousReceipt()
		{
			currentSlotNumber = (currentSlotNumber + receipts.Length - 1) % receipts.Length;
		}
	}
}
