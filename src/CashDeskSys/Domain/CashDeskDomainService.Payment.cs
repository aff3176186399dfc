using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

using QuaneRen.Devices.BankTerminals;
using QuaneRen.Devices.Printers;
using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Оплата и закрытие чека: печать на фискальном принтере, журнал, следующий чек
	/// </summary>
	public partial class CashDeskDomainService
	{
		private const int LineWidth = 40;

		/// <summary>
		/// Оплатить чек выбранным видом оплаты; оплаченный полностью чек печатается и закрывается
		/// </summary>
		/// <param name="sum">внесённая сумма в базовой валюте</param>
		/// <param name="enteredSums">внесено по валютам (null - в базовой валюте)</param>
		/// <param name="deliverySums">сдача по валютам (null - в базовой валюте)</param>
		public void PaymentReceipt(Receipt receipt, Money sum, Dictionary<int, decimal> enteredSums, Dictionary<int, decimal> deliverySums)
		{
			// NeedPayment is cleared before the open check, so it is reset even when the receipt
			// is already closed and nothing else happens.
			receipt.NeedPayment = false;
			if (!receipt.IsOpen)
				return;
			CashDeskPaymentType type = receipt.CurrentPaymentType;
			// Only a cash sum may exceed the rest due. Any other type that does is rejected with
			// message 1034 and adds no payment.
			if (type != CashDeskPaymentType.Cash && sum > receipt.RestSum)
			{
				ShowDomainMessage(MessageType.Error, CashDeskSysStrings.GetString(1034));
				return;
			}
			if (type == CashDeskPaymentType.Bonus && sum > receipt.RestBonusPayment)
			{
				ShowDomainMessage(MessageType.Error, CashDeskSysStrings.GetString(1035));
				return;
			}
			// A zero sum adds no payment but still reaches CloseReceiptIfPaid, so entering zero
			// closes a receipt whose rest due is already zero.
			if (sum > new Money(0))
			{
				Payment payment = new Payment(type, sum);
				payment.CurrencySums = enteredSums;
				payment.DeliverySums = deliverySums;
				// If the cashier cancels the customer-details form, the method returns before the
				// payment is added or the receipt is closed.
				if (type == CashDeskPaymentType.Credit && !EnterSalesExtParameters(payment))
					return;
				// A card payment is passed to StartBankTerminalPayment, and the method returns
				// before AddPayment and the close attempt.
				if (type == CashDeskPaymentType.CreditCard)
				{
					StartBankTerminalPayment(receipt, payment);
					return;
				}
				receipt.AddPayment(payment);
			}
			CloseReceiptIfPaid(receipt);
			receipt.OnStatusChanged();
		}

		/// <summary>
		/// Сведения о покупателе для оплаты в кредит
		/// </summary>
		private bool EnterSalesExtParameters(Payment payment)
		{
			SalesExtInfoParameter[] parameters = new SalesExtInfoParameter[]
			{
				new SalesExtInfoParameter(SalesExtKeys.ClientName, "Покупатель (ФИО)", SalesExtParameterDataType.Text, null),
				new SalesExtInfoParameter(SalesExtKeys.DocumentType, "Документ", SalesExtParameterDataType.List,
					new string[] { "Паспорт РФ", "Водительское удостоверение", "Заграничный паспорт" }),
				new SalesExtInfoParameter(SalesExtKeys.DocumentNumber, "Серия и номер документа", SalesExtParameterDataType.Text, null),
			};
			ReceiptSalesExtParamsForm form = new ReceiptSalesExtParamsForm();
			form.Title = "Оплата в кредит";
			form.SalesExtParameters = parameters;
			form.ChildShow(TopFormInfo);
			if (!form.IsOk)
				return false;
			payment.SalesExtParameters = parameters;
			return true;
		}

		/// <summary>
		/// Напечатать и закрыть полностью оплаченный чек
		/// </summary>
		private void CloseReceiptIfPaid(Receipt receipt)
		{
			// A receipt with a rest due above zero, or one that is not open, is left as it is.
			if (receipt.RestSum > new Money(0) || !receipt.IsOpen)
				return;
			int number;
			// IsPrinting is true only while Printer.Print runs; the finally block clears it on
			// both success and failure.
			receipt.IsPrinting = true;
			try
			{
				number = Printer.Print(ReceiptTitle(receipt), ReceiptLines(receipt));
			}
			catch (Exception e)
			{
				// After a print failure nothing is journaled. The message is kept as
				// PaymentQuestion until the cashier answers through ResetPaymentQuestion.
				receipt.PaymentQuestion = e.Message;
				return;
			}
			finally
			{
				receipt.IsPrinting = false;
			}
			FinishReceipt(receipt, number);
		}

		/// <summary>
		/// Ответ кассира на вопрос о ненапечатанном чеке
		/// </summary>
		public void ResetPaymentQuestion(Receipt receipt, PaymentQuestionAction action)
		{
			switch (action)
			{
				case PaymentQuestionAction.OkPayment:
					// OkPayment accepts the receipt as printed and uses the printer's current
					// document number. RepeatPayment prints again, and any other answer cancels
					// the payments.
					FinishReceipt(receipt, Printer.DocumentNumber);
					break;
				case PaymentQuestionAction.RepeatPayment:
					CloseReceiptIfPaid(receipt);
					break;
				default:
					CancelPayments(receipt);
					break;
			}
			receipt.OnStatusChanged();
		}

		/// <summary>
		/// Чек напечатан: журнал, счётчики принтера, денежный ящик
		/// </summary>
		private void FinishReceipt(Receipt receipt, int number)
		{
			receipt.Close(number);
			string kind = JournalKind(receipt);
			// The change is copied to a local because the cash loop below uses it up.
			Money cashChange = receipt.ChangeSum;
			XmlElement document = Journal.NewDocument(kind);
			document.SetAttribute("number", number.ToString());
			document.SetAttribute("cashier", CurrentCashProfile.Cashier == null ? "0" : CurrentCashProfile.Cashier.CashierId.ToString());
			document.SetAttribute("sum", receipt.ReceiptSum.DecimalAmount.ToString(CultureInfo.InvariantCulture));
			// z is the current Z report number plus one. FindNulabel finds the sale documents of
			// the shift by this same value.
			document.SetAttribute("z", (Printer.ZReportNumber + 1).ToString());
			if (receipt.ReceiptDiscount != null)
				document.SetAttribute("card", receipt.ReceiptDiscount.Client.CardNumber);
			foreach (Receipt.ReceiptItem item in receipt.ReceiptItems)
			{
				// Cancelled items are left out of the journal, as they are left out of the printed
				// lines.
				if (item.IsCancel)
					continue;
				XmlElement element = Journal.AddChild(document, "item");
				element.SetAttribute("code", item.Article.ArticleCode);
				element.SetAttribute("name", item.ArticleName);
				element.SetAttribute("price", item.Price.DecimalAmount.ToString(CultureInfo.InvariantCulture));
				element.SetAttribute("count", item.Count.Amount.ToString());
				element.SetAttribute("type", item.Count.Type.ToString());
				element.SetAttribute("sum", item.Cost.DecimalAmount.ToString(CultureInfo.InvariantCulture));
				foreach (string[] code in EnteredCodes(item))
					element.SetAttribute(code[0], code[2]);
			}
			// The receipt sum is added to a counter named by the journal kind. Each payment also
			// adds to a counter named "kind.PaymentType".
			Printer.AddToCounter(kind, receipt.ReceiptSum.DecimalAmount);
			bool cash = false;
			Payment[] payments = receipt.Payments;
			Money[] sums = new Money[payments.Length];
			// The payments are walked from last to first, and the change is taken off cash
			// payments only, each by at most its own sum. Example: cash 500 then cash 300 with
			// change 400. The 300 payment becomes 0 and 100 of change is left, so the 500 payment
			// becomes 400.
			for (int i = payments.Length - 1; i >= 0; i--)
			{
				sums[i] = payments[i].Sum;
				if (payments[i].PaymentType == CashDeskPaymentType.Cash)
				{
					cash = true;
					Money change = cashChange < sums[i] ? cashChange : sums[i];
					sums[i] -= change;
					cashChange -= change;
				}
			}
			for (int i = 0; i < payments.Length; i++)
			{
				XmlElement element = Journal.AddChild(document, "payment");
				element.SetAttribute("type", payments[i].PaymentType.ToString());
				element.SetAttribute("sum", sums[i].DecimalAmount.ToString(CultureInfo.InvariantCulture));
				// A non-null AuthCode marks a bank-terminal payment, so its terminal id and
				// authorization code are journaled.
				if (payments[i].AuthCode != null)
				{
					element.SetAttribute("terminal", payments[i].BankTerminal.Id.ToString());
					element.SetAttribute("auth", payments[i].AuthCode);
				}
				Printer.AddToCounter(kind + "." + payments[i].PaymentType, sums[i].DecimalAmount);
			}
			// Both helpers only add attributes, so they must run before Journal.Add stores the
			// document.
			JournalNulabel(receipt, document);
			JournalAvans(receipt, document, number);
			Journal.Add(document);
			// The drawer opens only when at least one payment is cash.
			if (cash)
				Drawer.Open();
		}

		/// <summary>
		/// Введённое кассиром для позиции: коды маркировки, серийный номер, номер партии (атрибут журнала, надпись, значение)
		/// </summary>
		private static List<string[]> EnteredCodes(Receipt.ReceiptItem item)
		{
			List<string[]> codes = new List<string[]>
			{
				new string[] { "si", "СИ", item.Si }, new string[] { "ukz", "УКЗ", item.Ukz },
				new string[] { "serial", "Серийный номер", item.SerialNumber }, new string[] { "party", "Номер партии", item.PartyNumber },
			};
			// Entries with a null or empty value are dropped. Each entry holds the journal
			// attribute, the caption and the value: FinishReceipt uses [0] and [2],
			// ReceiptItemLines uses [1] and [2].
			return codes.FindAll(c => !string.IsNullOrEmpty(c[2]));
		}

		private static string JournalKind(Receipt receipt)
		{
			// IsAvans overrides the receipt type, so an advance receipt is journaled as "Avans".
			// Any other receipt uses its type's enum name.
			switch (receipt.IsAvans ? Receipt.ReceiptType.Prepayment : receipt.Type)
			{
				case Receipt.ReceiptType.Prepayment:
					return "Avans";
				default:
					return receipt.Type.ToString();
			}
		}

		private static string ReceiptTitle(Receipt receipt)
		{
			string title;
			switch (receipt.IsAvans ? Receipt.ReceiptType.Prepayment : receipt.Type)
			{
				case Receipt.ReceiptType.Refund:
					title = "КАССОВЫЙ ЧЕК. ВОЗВРАТ ПРИХОДА";
					break;
				case Receipt.ReceiptType.Nulabel:
					title = "ЧЕК АННУЛИРОВАНИЯ";
					break;
				case Receipt.ReceiptType.Prepayment:
					title = "КАССОВЫЙ ЧЕК. АВАНС";
					break;
				default:
					title = "КАССОВЫЙ ЧЕК. ПРИХОД";
					break;
			}
			// Receipts sent as a QR link get an electronic mark in the title.
			return receipt.IsPrintToQrLink ? title + " (ЭЛЕКТРОННЫЙ)" : title;
		}

		/// <summary>
		/// Строки чека: позиции, итог, оплаты, сдача
		/// </summary>
		private List<string> ReceiptLines(Receipt receipt)
		{
			List<string> lines = new List<string>();
			if (CurrentCashProfile.Cashier != null)
				lines.Add("Кассир: " + CurrentCashProfile.Cashier.Name);
			foreach (Receipt.ReceiptItem item in receipt.ReceiptItems)
			{
				if (item.IsCancel)
					continue;
				lines.Add(item.ArticleName);
				lines.Add(Line("   " + item.Count + " x " + item.Price, "= " + item.TotalCost));
				lines.AddRange(ReceiptItemLines(item));
			}
			lines.Add(new string('-', LineWidth));
			lines.Add(Line("ИТОГ", receipt.ReceiptSum.ToString()));
			// Printed payment lines show the full payment sum, not the journal's sum with change
			// taken off. Change gets its own СДАЧА line.
			foreach (Payment payment in receipt.Payments)
			{
				lines.Add(Line(PaymentTypeName(payment.PaymentType), payment.Sum.ToString()));
				if (payment.CurrencySums != null)
					foreach (KeyValuePair<int, decimal> sum in payment.CurrencySums)
						lines.Add(Line("   внесено " + CurrencyText(sum.Key), CurrencySum(sum.Key, sum.Value)));
				if (payment.DeliverySums != null)
					foreach (KeyValuePair<int, decimal> sum in payment.DeliverySums)
						lines.Add(Line("   сдача " + CurrencyText(sum.Key), CurrencySum(sum.Key, sum.Value)));
				if (payment.AuthCode != null)
					lines.Add("   " + payment.BankTerminal.BankName + ", код авторизации " + payment.AuthCode);
				if (payment.SalesExtParameters != null)
					foreach (SalesExtInfoParameter parameter in payment.SalesExtParameters)
						lines.Add("   " + parameter.Description + ": " + parameter.Value);
			}
			if (receipt.ChangeSum > new Money(0))
				lines.Add(Line("СДАЧА", receipt.ChangeSum.ToString()));
			if (receipt.ReceiptDiscount != null)
				lines.Add(receipt.ReceiptDiscount.Name);
			lines.AddRange(NulabelLines(receipt));
			lines.AddRange(AvansLines(receipt));
			return lines;
		}

		private string CurrencyText(int currencyId)
		{
			PrinterCurrency currency = CurrentCashProfile.PrinterCurrency.Find(c => c.Id == currencyId);
			// An unknown currency id is shown as the bare number.
			return currency == null ? currencyId.ToString() : currency.Code + " (курс " + currency.Rate.ToString(CultureInfo.CurrentCulture) + ")";
		}

		private string CurrencySum(int currencyId, decimal sum)
		{
			PrinterCurrency currency = CurrentCashProfile.PrinterCurrency.Find(c => c.Id == currencyId);
			// The currency's DecimalPlace sets the decimals, or 2 if the currency is unknown.
			// Example: 1234.5 with two places prints as 1234.50 with the current culture's
			// separator.
			return sum.ToString("F" + (currency == null ? 2 : currency.DecimalPlace), CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Название вида оплаты: из профиля (доп. виды оплаты) или по умолчанию
		/// </summary>
		public string PaymentTypeName(CashDeskPaymentType type)
		{
			switch (type)
			{
				case CashDeskPaymentType.Cash: return "Наличные";
				case CashDeskPaymentType.CreditCard: return "Банковская карта";
				case CashDeskPaymentType.Processing: return "Процессинг";
				case CashDeskPaymentType.Credit: return "Кредит";
				case CashDeskPaymentType.Bonus: return "Бонусы";
				case CashDeskPaymentType.NoFiscalSum: return "Нефискальная оплата";
			}
			// Any type not listed above is looked up in the profile. Its distance from Ext1 is
			// added to CardName_Ext16PaymentType, so Ext1 + 2 reads the parameter two after it. An
			// empty or missing name falls back to the enum name.
			string name = CurrentCashProfile.Parameters.GetStringParameter(CashSPvg.CardName_Ext16PaymentType + (type - CashDeskPaymentType.Ext1));
			return string.IsNullOrEmpty(name) ? type.ToString() : name;
		}

		private static string Line(string left, string right)
		{
			// Pads with spaces up to LineWidth, but always with at least one space, so a long text
			// overflows the line. Example: "ИТОГ" (4) and "100.00" (6) get 30 spaces.
			return left + new string(' ', Math.Max(1, LineWidth - left.Length - right.Length)) + right;
		}

		/// <summary>
		/// Выход из окна оплаты: закрытый или отменённый чек продажи сменяется следующим
		/// </summary>
		public void PaymentExit()
		{
			if (Slots.CurrentReceipt is RestaurantReceipt)
			{
				OrderPaymentExit((RestaurantReceipt)Slots.CurrentReceipt);
				return;
			}
			Receipt receipt = Slots.CurrentReceipt;
			// A closed or cancelled receipt is replaced by a new sale receipt; an open one stays
			// in the slot.
			if (receipt != null && (!receipt.IsOpen || receipt.WasCanceled))
				Slots.CurrentReceipt = new Receipt(Receipt.ReceiptType.Sell);
			RefreshReceiptBody();
		}

		/// <summary>
		/// Гарантийный талон на товары чека с гарантией
		/// </summary>
		public void PrintReceiptWarrany(Receipt receipt, IntPtr ownerHandle)
		{
			List<string> lines = new List<string>();
			if (receipt.Number > 0)
				lines.Add("Чек N " + receipt.Number);
			foreach (Receipt.ReceiptItem item in receipt.ReceiptItems)
			{
				// Cancelled items and items without a warranty get no lines.
				if (item.IsCancel || item.Article.WarrantyMonths == 0)
					continue;
				lines.AddRange(WarrantyLines(item));
			}
			// Printer errors here are not thrown; PrintDocument stores them in PrintErrorInfo.
			PrintDocument(receipt, "ГАРАНТИЙНЫЙ ТАЛОН", lines);
		}

		/// <summary>
		/// Строки талона позиции: товар, серийный номер, срок гарантии
		/// </summary>
		private static List<string> WarrantyLines(Receipt.ReceiptItem item)
		{
			List<string> lines = new List<string>();
			lines.Add(item.ArticleName + ", " + item.Count + " " + item.UnitName);
			if (!string.IsNullOrEmpty(item.SerialNumber))
				lines.Add("   серийный номер " + item.SerialNumber);
			// The end date counts from today, not from the receipt. Example: 12 months printed
			// today gives today's date one year on.
			lines.Add(string.Format("   гарантия {0} мес., до {1:dd.MM.yyyy}", item.Article.WarrantyMonths, DateTime.Today.AddMonths(item.Article.WarrantyMonths)));
			return lines;
		}

		/// <summary>
		/// Напечатать нефискальный документ оплаты; ошибку принтера показывает окно оплаты
		/// </summary>
		private void PrintDocument(Receipt receipt, string title, IEnumerable<string> lines)
		{
			try
			{
				Printer.Print(title, lines);
			}
			catch (Exception e)
			{
				// The error goes onto the receipt, and the status event lets the payment window
				// show it.
				receipt.PrintErrorInfo = e.Message;
				receipt.OnStatusChanged();
			}
		}

		/// <summary>
		/// Счета клиента дисконтной карты чека
		/// </summary>
		public void ShowClientAccountsInfo(Receipt receipt, Money enteredSum)
		{
			if (receipt.ReceiptDiscount == null)
			{
				ShowDomainMessage(MessageType.Error, CashDeskSysStrings.GetString(1036));
				return;
			}
			AccountsInfoForm form = new AccountsInfoForm();
			form.Client = receipt.ReceiptDiscount.Client;
			form.AccountsInfo = receipt.ReceiptDiscount.Client.Accounts;
			form.ChildShow(TopFormInfo);
		}

		/// <summary>
		/// Напечатать счета клиента
		/// </summary>
		public void PrintAccountsInfo(AccountInfo[] accounts, Client client)
		{
			List<string> lines = new List<string>();
			lines.Add("Клиент: " + client.ClientName + ", карта " + client.CardNumber);
			// Account sums are added up for the ИТОГО line. Printer.Print is not wrapped here, so
			// a printer error reaches the caller.
			Money sum = new Money(0);
			foreach (AccountInfo account in accounts)
			{
				lines.Add(Line(account.AccountName, account.AccountSumma.ToString()));
				sum += account.AccountSumma;
			}
			lines.Add(Line("ИТОГО", sum.ToString()));
			Printer.Print("СЧЕТА КЛИЕНТА", lines);
		}
	}
}
