using System.Collections.Generic;
using System.Xml;

using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.Globals.OnlineArticleServices;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Ручные скидки позиции чека (data/Discounts.xml): выбор скидки, ввод её значения в пределах скидки
	/// </summary>
	public partial class CashDeskDomainService
	{
		private ManualDiscoutForm manualDiscountForm;
		private ManualDiscountInputForm manualDiscountInputForm;

		/// <summary>
		/// Скидка, которую выбирает или вводит кассир (null - нет)
		/// </summary>
		public DiscValues CurrentManualDiscount { get; private set; }

		/// <summary>
		/// Ручные скидки кассы
		/// </summary>
		public DiscValues[] ManualDiscounts
		{
			get
			{
				List<DiscValues> discounts = new List<DiscValues>();
				foreach (XmlElement discount in CurrentCashProfile.LoadData("Discounts.xml").SelectNodes("discount"))
					discounts.Add(new DiscValues(discount));
				return discounts.ToArray();
			}
		}

		private Receipt.ReceiptItem ManualDiscountItem
		{
			get { return Slots.CurrentReceipt.CurrentReceiptItem; }
		}

		/// <summary>
		/// Ручная скидка текущей позиции: выбор скидки
		/// </summary>
		public void ManualDiscountEnter()
		{
			if (ManualDiscountItem == null || ManualDiscountItem.IsCancel)
			{
				ShowDomainMessage(MessageType.Error, "Выберите неотменённую позицию чека");
				return;
			}
			CurrentManualDiscount = ManualDiscountItem.ManualDiscount;
			manualDiscountForm = new ManualDiscoutForm();
			manualDiscountForm.ChildShow(TopFormInfo);
		}

		/// <summary>
		/// Скидка выбрана: ввод её значения (суммы, процента или ценового уровня)
		/// </summary>
		public void SetManualDiscount(DiscValues discount)
		{
			DiscValues current = ManualDiscountItem.ManualDiscount;
			if (current != null && current.DiscId == discount.DiscId)
			{
				discount.ManualMoney = current.ManualMoney;
				discount.ManualPercent = current.ManualPercent;
				discount.ManualPriceLevel = current.ManualPriceLevel;
			}
			manualDiscountForm.ChildHide();
			manualDiscountForm = null;
			CurrentManualDiscount = discount;
			manualDiscountInputForm = new ManualDiscountInputForm();
			manualDiscountInputForm.DiscManualInputValue = discount.GetInputValue(ManualDiscountItem.TotalCost);
			manualDiscountInputForm.ChildShow(TopFormInfo);
		}

		/// <summary>
		/// Значение скидки введено: скидка даётся текущей позиции
		/// </summary>
		public void SetManualDiscountInput(DiscValues discount)
		{
			ManualDiscountItem.SetManualDiscount(discount);
			CancelManualDiscount();
		}

		/// <summary>
		/// Выйти из выбора и ввода скидки; чек не меняется
		/// </summary>
		public void CancelManualDiscount()
		{
			if (manualDiscountForm != null)
				manualDiscountForm.ChildHide();
			if (manualDiscountInputForm != null)
				manualDiscountInputForm.ChildHide();
			manualDiscountForm = null;
			manualDiscountInputForm = null;
			CurrentManualDiscount = null;
			RefreshReceiptBody();
		}

		/// <summary>
		/// Строки позиции в чеке после её цены: скидка, параметры онлайн-товара, введённые коды
		/// </summary>
		private List<string> ReceiptItemLines(Receipt.ReceiptItem item)
		{
			List<string> lines = new List<string>();
			if (item.ManualDiscount != null)
				lines.Add(Line("   " + item.ManualDiscount.DiscName, "-" + item.TotalDiscountSum));
			if (item.OnlineParameters != null)
				foreach (OnlineArticleTransactionParameter parameter in item.OnlineParameters)
				{
					string value = OnlineParameterText(parameter.Value);
					lines.Add("   " + parameter.Description + (value == "" ? "" : ": " + value));
				}
			foreach (string[] code in EnteredCodes(item))
				lines.Add("   " + code[1] + ": " + code[2]);
			return lines;
		}
	}
}
