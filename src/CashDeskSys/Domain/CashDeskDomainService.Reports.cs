/*
 * Builds the cash desk's reports from the printer's counters and the document journal. X and Z
 * reports print the shift's counters and add a journal document; the Z report also stores every
 * counter in that document and then closes the day on the printer. Range reports select documents
 * by shift number or date. With no extended report chosen they print; otherwise the lines go to a
 * text file and a viewer form shows them. extReport is the shared switch: ShowExtReport sets it
 * and the menu entry and exit clear it, and the current shift comes from the printer's last Z
 * report number.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

using QuaneRen.Devices.Printers;
using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.Globals;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	public partial class CashDeskDomainService
	{
		/// <summary>
		/// Дополнительный отчёт (элемент report списка data/ExtReports.xml)
		/// </summary>
		public class ExtReport
		{
			/// <summary>
			/// Each property reads its attribute from this element on every call, so edits to the
			/// element show up immediately.
			/// </summary>
			private readonly XmlElement element;

			public ExtReport(XmlElement element)
			{
				this.element = element;
			}

			public string ReportName
			{
				get { return element.GetAttribute("name"); }
			}

			/// <summary>
			/// Файл подготовленного отчёта, который показывает просмотр отчётов
			/// </summary>
			public string FullName
			{
				// Every extended report writes to and is viewed from this single file beside the
				// executable, so each run replaces the previous report.
				get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "extreport.txt"); }
			}

			/// <summary>
			/// Параметры отчёта: ZReport - диапазон номеров смен, SPI - диапазон дат
			/// </summary>
			public ReportType ReportType
			{
				// Enum.Parse throws if the params attribute is missing or is not a ReportType
				// name.
				get { return (ReportType)Enum.Parse(typeof(ReportType), element.GetAttribute("params")); }
			}

			/// <summary>
			/// Данные отчёта: shifts - итоги смен, articles - продажи по товарам
			/// </summary>
			public string Data
			{
				get { return element.GetAttribute("data"); }
			}
		}

		/// <summary>
		/// Смена кассы
		/// </summary>
		public class CashSession
		{
			public CashSession(int sessId)
			{
				SessId = sessId;
			}

			public int SessId { get; private set; }
		}

		/// <summary>
		/// The two arrays are parallel: index i holds a journal kind and counter key here and its
		/// printed title in counterNames. SavedSalesLines depends on the first four entries being
		/// Sell, Refund, Nulabel and Avans.
		/// </summary>
		private static readonly string[] counterKinds = { "Sell", "Refund", "Nulabel", "Avans", "CashIn", "CashOut", "Withdraw" };
		private static readonly string[] counterNames = { "Продажи", "Возвраты", "Аннулирования", "Авансы", "Внесения", "Выплаты", "Выдачи наличных" };

		private ChooseExtReportForm extReportForm;
		private ExtReport extReport;

		/// <summary>
		/// Текущая смена: номер последнего Z-отчёта + 1
		/// </summary>
		public CashSession SessionInfo
		{
			// Creates a new object on each read. For example, if the printer's last Z report is
			// 41, the current shift is 42.
			get { return new CashSession(Shift); }
		}

		private int Shift
		{
			get { return Printer.ZReportNumber + 1; }
		}

		#region Menus
		/// <summary>
		/// Настройки кассы: показать настройки профиля кассы
		/// </summary>
		public void SetSettings()
		{
			CashProfile profile = CurrentCashProfile;
			ShowDomainMessage(MessageType.Information, string.Format(
				"Касса {0}, торговый зал {1}, валюта {2}.\nОтчёт сохранённых продаж: {3}, отчёты пользователя принтера: {4}.\nНастройки: {5}",
				profile.CashDeskId, profile.SareaId, profile.CurrencyId, YesNo(profile.PrinterFeatures.PrintSavedSalesReport),
				YesNo(profile.PrinterFeatures.UserReports), Path.Combine(profile.DataDirectory, "CashProfile.xml")));
		}

		private static string YesNo(bool value)
		{
			return value ? "да" : "нет";
		}

		/// <summary>
		/// Синхронизация данных: справочник товаров читается заново из data/Articles.xml
		/// </summary>
		public void EnterPerformanceMenu()
		{
			// Clears the cached catalogue. The count in the message is read through Catalogue
			// immediately afterwards.
			catalogue = null;
			ShowDomainMessage(MessageType.Information, "Справочник товаров загружен: товаров " + Catalogue.Articles.Count);
		}

		public void EnterExtReportMenu()
		{
			// With extReport null, a range report entered later is printed unless a report is
			// chosen from the list.
			extReport = null;
			extReportForm = new ChooseExtReportForm();
			extReportForm.ChildShow(TopFormInfo);
		}

		public void ExitExtReportMenu()
		{
			extReport = null;
			// Must follow EnterExtReportMenu, which creates this form.
			extReportForm.ChildHide();
			extReportForm.Close();
		}

		/// <summary>
		/// Дополнительные отчёты из data/ExtReports.xml
		/// </summary>
		public ExtReport[] ExtReportNames
		{
			get
			{
				// Reloads ExtReports.xml on every access and wraps each report element.
				return CurrentCashProfile.LoadData("ExtReports.xml").SelectNodes("report").Cast<XmlElement>()
					.Select(e => new ExtReport(e)).ToArray();
			}
		}

		/// <summary>
		/// Ввести параметры дополнительного отчёта; отчёт показывается по PrintZReport
		/// </summary>
		public void ShowExtReport(ExtReport report)
		{
			// Kept so that the later PrintZReport call takes RangeReport's file-and-viewer branch
			// instead of printing.
			extReport = report;
			ExtReportParamForm form = new ExtReportParamForm();
			form.ReportType = report.ReportType;
			form.ChildShow(TopFormInfo);
		}

		public bool IsUserPrinterReportLoaded
		{
			get { return CurrentCashProfile.PrinterFeatures.UserReports; }
		}

		/// <summary>
		/// Форма отчётов пользователя фискального принтера
		/// </summary>
		public void ShowUserPrinterReport()
		{
			IPrinterUserReports reports = new TextPrinterUserReportsForm();
			reports.GetForm().ChildShow(TopFormInfo);
		}
		#endregion

		#region Reports
		public void PrintReport(ReportType type)
		{
			switch (type)
			{
				case ReportType.X:
					PrintShiftReport("X-ОТЧЁТ", "XReport");
					break;
				case ReportType.ZByDate:
					PrintShiftReport("Z-ОТЧЁТ", "ZReport");
					// PrintShiftReport has already read Shift and the counters before CloseDay
					// runs.
					Printer.CloseDay();
					break;
				case ReportType.XByNumber:
					// Only opens the parameter form, without setting its ReportType; nothing is
					// printed here.
					new ExtReportParamForm().ChildShow(TopFormInfo);
					break;
				case ReportType.XSavedSales:
					Printer.Print("ОТЧЁТ СОХРАНЁННЫХ ПРОДАЖ", SavedSalesLines());
					break;
				case ReportType.XByArticle:
					// Keeps documents from the current shift; Z parses each document's z
					// attribute, so every journal document read here needs one.
					Printer.Print("X-ОТЧЁТ ПО ТОВАРАМ", ArticleLines(d => Z(d) == Shift));
					break;
			}
		}

		/// <summary>
		/// Отчёт по сменам с номерами от begin до end
		/// </summary>
		public void PrintZReport(int begin, int end)
		{
			// Both ends are inclusive: begin 3 and end 5 select shifts 3, 4 and 5. If begin is
			// greater than end, nothing matches, but the ИТОГО block still prints.
			RangeReport(string.Format("Смены с {0} по {1}", begin, end), d => Z(d) >= begin && Z(d) <= end);
		}

		/// <summary>
		/// Отчёт по сменам за период дат
		/// </summary>
		public void PrintZReport(DateTime begin, DateTime end)
		{
			// Compares dates only, so documents from any time on the end day are included.
			RangeReport(string.Format("Период с {0:dd.MM.yyyy} по {1:dd.MM.yyyy}", begin, end),
				d => Date(d).Date >= begin.Date && Date(d).Date <= end.Date);
		}

		/// <summary>
		/// Отчёт за диапазон: печатается на принтере или, для дополнительного отчёта, показывается
		/// </summary>
		private void RangeReport(string period, Func<XmlElement, bool> inRange)
		{
			List<string> lines = new List<string>();
			lines.Add(period);
			if (extReport == null)
			{
				lines.AddRange(ShiftLines(inRange));
				Printer.Print("ОТЧЁТ ПО СМЕНАМ", lines);
				return;
			}
			// The report name goes first and the placeholder line second, which moves the period
			// line to third place. The bracketed tokens are written as they stand.
			lines.Insert(0, extReport.ReportName);
			lines.Insert(1, "Касса [SystemId], зал [SareaId], смена [SessId]");
			lines.AddRange(extReport.Data == "articles" ? ArticleLines(inRange) : ShiftLines(inRange));
			// Replaces whatever the previous report left in the file before the viewer opens.
			File.WriteAllLines(extReport.FullName, lines);
			FastReportForm form = new FastReportForm();
			form.ExtReport = extReport;
			form.ChildShow(TopFormInfo);
		}

		/// <summary>
		/// X- или Z-отчёт: счётчики принтера за смену; документ отчёта пишется в журнал
		/// </summary>
		private void PrintShiftReport(string title, string kind)
		{
			List<string> lines = new List<string>();
			lines.Add("Смена " + Shift);
			lines.AddRange(CounterLines(Printer.Counters));
			XmlElement document = Journal.NewDocument(kind);
			// The document number that Printer.Print returns becomes the journal number, so
			// printing must happen before the journal entry is filled in.
			document.SetAttribute("number", Printer.Print(title, lines).ToString());
			document.SetAttribute("cashier", CurrentCashProfile.Cashier.CashierId.ToString());
			document.SetAttribute("sum", Revenue(Printer.Counters).ToString(CultureInfo.InvariantCulture));
			// Later shift filters and ShiftLines read this stored shift through Z.
			document.SetAttribute("z", Shift.ToString());
			// Only Z reports store counter children, and ShiftLines totals them from ZReport
			// documents.
			if (kind == "ZReport")
				foreach (KeyValuePair<string, decimal> counter in Printer.Counters)
				{
					XmlElement element = Journal.AddChild(document, "counter");
					element.SetAttribute("name", counter.Key);
					element.SetAttribute("value", counter.Value.ToString(CultureInfo.InvariantCulture));
				}
			Journal.Add(document);
		}

		/// <summary>
		/// Итоги закрытых в диапазоне смен по их Z-отчётам в журнале
		/// </summary>
		private List<string> ShiftLines(Func<XmlElement, bool> inRange)
		{
			List<string> lines = new List<string>();
			Dictionary<string, decimal> total = new Dictionary<string, decimal>();
			// Prints one line per matching Z report with its stored sum, and adds up its counters
			// by name across all the shifts.
			foreach (XmlElement z in Journal.Documents("ZReport").Where(inRange))
			{
				lines.Add(Line(string.Format("Смена {0} {1:dd.MM.yyyy}", Z(z), Date(z)), Sum(z, "sum")));
				foreach (XmlElement counter in z.SelectNodes("counter"))
				{
					decimal value;
					total.TryGetValue(counter.GetAttribute("name"), out value);
					// A name not seen before starts at zero, because TryGetValue leaves the value
					// at its default.
					total[counter.GetAttribute("name")] = value + Sum(counter, "value");
				}
			}
			lines.Add("ИТОГО");
			lines.AddRange(CounterLines(total));
			return lines;
		}

		/// <summary>
		/// Продажи по товарам: продажи за вычетом возвратов и аннулирований
		/// </summary>
		private List<string> ArticleLines(Func<XmlElement, bool> inRange)
		{
			SortedDictionary<string, decimal[]> articles = new SortedDictionary<string, decimal[]>();
			foreach (XmlElement document in Journal.Documents(null).Where(inRange))
			{
				string kind = document.GetAttribute("kind");
				// Sell counts +1, Refund and Nulabel count −1, and any other kind counts 0. Items
				// of other kinds still create a zero entry under their article.
				int sign = kind == "Sell" ? 1 : kind == "Refund" || kind == "Nulabel" ? -1 : 0;
				foreach (XmlElement item in document.SelectNodes("item"))
				{
					string article = item.GetAttribute("code") + " " + item.GetAttribute("name");
					if (!articles.ContainsKey(article))
						articles[article] = new decimal[2];
					Quantity count = new Quantity(long.Parse(item.GetAttribute("count")), (Quantity.QuantityTypes)Enum.Parse(
						typeof(Quantity.QuantityTypes), item.GetAttribute("type")), Quantity.PartialTypes.Никакой);
					// For example, 3 sold and 1 refunded leave 2.
					articles[article][0] += sign * count.DecimalCount;
					articles[article][1] += sign * Sum(item, "sum");
				}
			}
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, decimal[]> article in articles)
			{
				lines.Add(article.Key);
				// Shows up to three decimals in the invariant culture, so 1.5 prints as "1.5" and
				// 2 prints as "2".
				lines.Add(Line("  " + article.Value[0].ToString("0.###", CultureInfo.InvariantCulture), article.Value[1]));
			}
			// With no articles the total is 0.
			lines.Add(Line("ИТОГО", articles.Values.Sum(a => a[1])));
			return lines;
		}

		/// <summary>
		/// Чеки смены, сохранённые в журнале
		/// </summary>
		private List<string> SavedSalesLines()
		{
			List<string> lines = new List<string>();
			lines.Add("Смена " + Shift);
			foreach (XmlElement document in Journal.Documents(null))
			{
				int kind = Array.IndexOf(counterKinds, document.GetAttribute("kind"));
				// kind < 4 keeps only Sell, Refund, Nulabel and Avans. Unknown kinds give −1 and
				// are skipped.
				if (Z(document) == Shift && kind >= 0 && kind < 4)
					lines.Add(Line(string.Format("N {0} {1:HH:mm} {2}", document.GetAttribute("number"), Date(document),
						counterNames[kind]), Sum(document, "sum")));
			}
			return lines;
		}

		/// <summary>
		/// Строки счётчиков: по видам документов, под каждым - по видам оплаты
		/// </summary>
		private static List<string> CounterLines(IDictionary<string, decimal> counters)
		{
			List<string> lines = new List<string>();
			for (int i = 0; i < counterKinds.Length; i++)
			{
				// Each kind's line shows its total counter. Keys made of the kind, a dot and a
				// suffix then follow, printing only the indented suffix.
				lines.Add(Line(counterNames[i], Counter(counters, counterKinds[i])));
				// Sorting by key keeps the sub-lines in a stable order between reports.
				foreach (KeyValuePair<string, decimal> counter in counters.OrderBy(c => c.Key))
					if (counter.Key.StartsWith(counterKinds[i] + "."))
						lines.Add(Line("  " + counter.Key.Substring(counterKinds[i].Length + 1), counter.Value));
			}
			lines.Add(Line("Выручка", Revenue(counters)));
			return lines;
		}

		/// <summary>
		/// Выручка: продажи и авансы за вычетом возвратов и аннулирований
		/// </summary>
		private static decimal Revenue(IDictionary<string, decimal> counters)
		{
			// For example, Sell 1000 + Avans 200 − Refund 150 − Nulabel 50 gives 1000. A missing
			// counter counts as 0.
			return Counter(counters, "Sell") + Counter(counters, "Avans") - Counter(counters, "Refund") - Counter(counters, "Nulabel");
		}

		private static decimal Counter(IDictionary<string, decimal> counters, string name)
		{
			decimal value;
			return counters.TryGetValue(name, out value) ? value : 0;
		}

		/// <summary>
		/// Строка отчёта: текст и сумма (в копейках) в рублях по правому краю
		/// </summary>
		private static string Line(string text, decimal sum)
		{
			// Formats the kopeck amount through Money, then passes the text to the string
			// overload.
			return Line(text, new Money(sum).ToString());
		}

		private static decimal Sum(XmlElement element, string attribute)
		{
			// Uses the invariant culture, so the decimal separator does not depend on the
			// machine's locale. It throws if the attribute is empty.
			return decimal.Parse(element.GetAttribute(attribute), CultureInfo.InvariantCulture);
		}

		private static int Z(XmlElement document)
		{
			// int.Parse throws if the document has no z attribute.
			return int.Parse(document.GetAttribute("z"));
		}

		private static DateTime Date(XmlElement document)
		{
			// Parses with the invariant culture, to match how the dates are read elsewhere in
			// these reports.
			return DateTime.Parse(document.GetAttribute("date"), CultureInfo.InvariantCulture);
		}
		#endregion
	}
}
