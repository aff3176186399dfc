using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Меню кассира: внесение и изъятие наличных, курсы валют, поиск товара и дисконтной карты, ввод даты и времени
	/// </summary>
	public partial class CashDeskDomainService
	{
		private ChildBaseForm cashIOForm;
		private EnterExchangeRatesForm exchangeRatesForm;
		private FindArticleExtForm findArticleExtForm;

		#region Cash in and cash out
		/// <summary>
		/// Экран внесения и изъятия: в нескольких валютах, если у принтера их больше одной
		/// </summary>
		public void CashIO()
		{
			CashIOMode mode = CashIOMode.CashIn | CashIOMode.CashOut | CashIOMode.Cancel;
			if (CurrentCashProfile.PrinterCurrency.Count > 1)
			{
				CashIOFormMultyCurrency form = new CashIOFormMultyCurrency();
				form.CashMode = mode;
				cashIOForm = form;
			}
			else
			{
				CashIOForm form = new CashIOForm();
				form.CashMode = mode;
				cashIOForm = form;
			}
			cashIOForm.ChildShow(TopFormInfo);
		}

		/// <summary>
		/// Экран внесения и изъятия закрыт
		/// </summary>
		public void CashIOEnded()
		{
			ChildBaseForm form = cashIOForm;
			cashIOForm = null;
			if (form != null)
				MainForm.BeginInvoke((MethodInvoker)form.Dispose);
		}

		/// <summary>
		/// Причины внесения и изъятия
		/// </summary>
		public TxtBinInfo[] CashIOReasons
		{
			get { return Reasons(TxtBinCls.CashIOReason); }
		}

		/// <summary>
		/// Причины операций данного вида (data/Reasons.xml)
		/// </summary>
		public TxtBinInfo[] Reasons(TxtBinCls cls)
		{
			List<TxtBinInfo> reasons = new List<TxtBinInfo>();
			foreach (XmlElement reason in CurrentCashProfile.LoadData("Reasons.xml").SelectNodes("reason"))
				if (reason.GetAttribute("class") == cls.ToString())
					reasons.Add(new TxtBinInfo(int.Parse(reason.GetAttribute("id")), cls,
						int.Parse(reason.GetAttribute("code")), reason.GetAttribute("text")));
			return reasons.ToArray();
		}

		/// <summary>
		/// Наличные в денежном ящике (базовая валюта)
		/// </summary>
		public Money SumInCashBox
		{
			get { return new Money(CashSum(CurrentCashProfile.CurrencyId)); }
		}

		/// <summary>
		/// Наличные данной валюты в денежном ящике
		/// </summary>
		public decimal GetSumInCashBox(int currencyId)
		{
			return CashSum(currencyId) / 100;
		}

		/// <summary>
		/// Внесение или изъятие в базовой валюте (может вызываться не из потока экранов)
		/// </summary>
		public bool CashIO(Money sum, CashIODirection direction, TxtBinInfo reason)
		{
			if (MainForm.InvokeRequired)
				return (bool)MainForm.Invoke(new Func<bool>(() => CashIO(sum, direction, reason)));
			return CashIO(CurrentCashProfile.CurrencyId, sum.DecimalAmount / 100, (int)direction, reason);
		}

		/// <summary>
		/// Внесение (direction = 1) или изъятие (0) суммы в валюте: печать документа,
		/// запись в журнал, открытие денежного ящика
		/// </summary>
		public bool CashIO(int currencyId, decimal sum, int direction, TxtBinInfo reason)
		{
			bool cashIn = direction == (int)CashIODirection.CASH_IN;
			CashProfile.CurrencyInfo currency = CurrentCashProfile.Currencies.Find(c => c.Id == currencyId);
			decimal inCashBox = GetSumInCashBox(currencyId);
			if (!cashIn && sum > inCashBox)
			{
				ShowDomainMessage(MessageType.Error, string.Format(
					"Сумма изъятия {0:0.00} {2} больше суммы в денежном ящике {1:0.00} {2}", sum, inCashBox, currency.Abbreviature));
				return false;
			}
			string kind = cashIn ? "CashIn" : "CashOut";
			List<string> lines = new List<string>();
			lines.Add("Кассир: " + CurrentCashProfile.Cashier.Name);
			if (reason.Text != "")
				lines.Add("Причина: " + reason.Text);
			lines.Add(string.Format("Сумма: {0:0.00} {1}", sum, currency.Abbreviature));
			lines.Add(string.Format("В денежном ящике: {0:0.00} {1}", inCashBox + (cashIn ? sum : -sum), currency.Abbreviature));
			int number = Printer.Print(cashIn ? "ВНЕСЕНИЕ" : "ИЗЪЯТИЕ", lines);
			bool baseCurrency = currencyId == CurrentCashProfile.CurrencyId;
			Printer.AddToCounter(baseCurrency ? kind : kind + "." + currency.Abbreviature, sum * 100);

			XmlElement document = Journal.NewDocument(kind);
			document.SetAttribute("number", number.ToString());
			document.SetAttribute("cashier", CurrentCashProfile.Cashier.CashierId.ToString());
			document.SetAttribute("sum", (sum * 100).ToString("0", CultureInfo.InvariantCulture));
			document.SetAttribute("z", (Printer.ZReportNumber + 1).ToString());
			document.SetAttribute("reason", reason.Text);
			if (!baseCurrency)
				document.SetAttribute("currency", currencyId.ToString());
			Journal.Add(document);
			Drawer.Open();
			return true;
		}

		/// <summary>
		/// Наличные валюты в ящике за смену, в сотых долях: оплаты наличными (продажа и аванс
		/// плюс, возврат и аннулирование минус), внесения минус изъятия
		/// </summary>
		private decimal CashSum(int currencyId)
		{
			string shift = (Printer.ZReportNumber + 1).ToString();
			decimal sum = 0;
			foreach (XmlElement document in Journal.Documents(null))
			{
				if (document.GetAttribute("z") != shift)
					continue;
				switch (document.GetAttribute("kind"))
				{
					case "CashIn":
						sum += CurrencySum(document, currencyId);
						break;
					case "CashOut":
						sum -= CurrencySum(document, currencyId);
						break;
					case "Sell":
					case "Avans":
						foreach (XmlElement payment in document.SelectNodes("payment[@type='Cash']"))
							sum += CurrencySum(payment, currencyId);
						break;
					case "Refund":
					case "Nulabel":
						foreach (XmlElement payment in document.SelectNodes("payment[@type='Cash']"))
							sum -= CurrencySum(payment, currencyId);
						break;
				}
			}
			return sum;
		}

		/// <summary>
		/// Сумма элемента журнала, если он в данной валюте (без атрибута currency - базовая валюта)
		/// </summary>
		private decimal CurrencySum(XmlElement element, int currencyId)
		{
			string currency = element.GetAttribute("currency");
			int id = currency == "" ? CurrentCashProfile.CurrencyId : int.Parse(currency);
			return id == currencyId ? decimal.Parse(element.GetAttribute("sum"), CultureInfo.InvariantCulture) : 0;
		}
		#endregion

		#region Exchange rates
		/// <summary>
		/// Все валюты кассы
		/// </summary>
		public List<CashProfile.CurrencyInfo> AllCurrencies
		{
			get { return CurrentCashProfile.Currencies; }
		}

		/// <summary>
		/// Экран ввода курсов валют
		/// </summary>
		public void EnterExchangeRates()
		{
			exchangeRatesForm = new EnterExchangeRatesForm();
			exchangeRatesForm.ChildShow(TopFormInfo);
		}

		/// <summary>
		/// Сохранить введённые курсы валют
		/// </summary>
		public void AddExchangeRates(List<CashProfile.CurrencyInfo> currencies)
		{
			CurrentCashProfile.SaveCurrencyRates();
		}

		/// <summary>
		/// Экран ввода курсов валют закрыт
		/// </summary>
		public void EnterExchangeRatesEnded()
		{
			EnterExchangeRatesForm form = exchangeRatesForm;
			exchangeRatesForm = null;
			if (form != null)
				MainForm.BeginInvoke((MethodInvoker)form.Dispose);
		}
		#endregion

		#region Extended article lookup
		/// <summary>
		/// Экран поиска товара и дисконтной карты
		/// </summary>
		public void ShowFindArticleExt()
		{
			findArticleExtForm = new FindArticleExtForm();
			findArticleExtForm.ChildShow(TopFormInfo);
		}

		/// <summary>
		/// Закрыть экран поиска товара и дисконтной карты
		/// </summary>
		public void HideFindArticleExt()
		{
			FindArticleExtForm form = findArticleExtForm;
			findArticleExtForm = null;
			if (form == null)
				return;
			form.ChildHide();
			MainForm.BeginInvoke((MethodInvoker)form.Dispose);
		}

		/// <summary>
		/// Товар по коду или штрихкоду; нет такого - исключение с текстом для кассира
		/// </summary>
		public Article FindArtExt(string code)
		{
			Article article = Catalogue.Find(code);
			if (article == null)
				throw new Exception(string.Format("Товар с кодом {0} не найден", code));
			return article.InPack(code);
		}

		/// <summary>
		/// Клиент по номеру дисконтной карты (data/Clients.xml); нет такой карты - исключение с текстом для кассира
		/// </summary>
		public Client FindDiscountExt(string card)
		{
			foreach (XmlElement client in CurrentCashProfile.LoadData("Clients.xml").SelectNodes("client"))
				if (client.GetAttribute("card") == card)
					return new Client(client);
			throw new Exception(string.Format("Карта {0} не найдена", card));
		}

		/// <summary>
		/// Название купона по номеру (data/Coupons.xml); null - нет такого купона
		/// </summary>
		public string FindCouponExt(string number)
		{
			foreach (XmlElement coupon in CurrentCashProfile.LoadData("Coupons.xml").SelectNodes("coupon"))
				if (coupon.GetAttribute("number") == number)
					return coupon.GetAttribute("name");
			return null;
		}
		#endregion

		#region Date and time
		/// <summary>
		/// Спросить у кассира дату и время; null - кассир отказался (Esc)
		/// </summary>
		public DateTime? EnterDateTime(string caption, DateTime time)
		{
			EnterDateTimeForm form = new EnterDateTimeForm();
			form.FormCaption = caption;
			form.Time = time;
			form.ChildShow(TopFormInfo);
			return form.IsOk ? form.Time : (DateTime?)null;
		}
		#endregion
	}
}
