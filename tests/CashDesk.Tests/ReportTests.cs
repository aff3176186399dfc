/*
 * Checks the printed reports and the menus reached from the main form with F10. These cover X and
 * Z reports, reports over shifts by number or date, saved sales, the printer's user report, an
 * extended report shown in a viewer, and the administration screens. Sell writes a 90.00 cash sale
 * straight into the printer counters and the journal, and ClosedShift wraps one such sale between
 * two Z reports. Printed cuts the printer file down to its last document for the assertions.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using AxFastReport;
using QuaneRen.Devices.Printers;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using Xunit;

namespace CashDesk.Tests
{
	public class ReportTests
	{
		public ReportTests()
		{
			Ui.Fresh();
		}

		/// <summary>
		/// This class has no static import of Ui, so it reaches the domain service singleton here.
		/// </summary>
		private static CashDeskDomainService Domain
		{
			get { return CashDeskDomainService.GetUniqueInstance(); }
		}

		/// <summary>
		/// The last document the printer printed
		/// </summary>
		private static string Printed()
		{
			// With no output file the text is just the separator, so the result is "=====" rather
			// than an exception.
			string text = File.Exists(Domain.Printer.OutputFile) ? File.ReadAllText(Domain.Printer.OutputFile) : "=====";
			// Each document begins with "=====", so the last one starts at the last separator.
			return text.Substring(text.LastIndexOf("====="));
		}

		private static string Line(string text, decimal rubles)
		{
			// The label is padded to 28 columns and the amount to 12. For example, Line("Продажи",
			// 90) is the 7-letter word, 21 spaces, 7 spaces, then "90.00".
			return text.PadRight(28) + rubles.ToString("0.00").PadLeft(12);
		}

		/// <summary>
		/// A cash sale of two loaves as the payment writes it: counters and a Sell document in the journal
		/// </summary>
		private static void Sell()
		{
			// Counters are in kopecks: two loaves at 4500 make 9000, added to the total and to its
			// cash part.
			Domain.Printer.AddToCounter("Sell", 9000);
			Domain.Printer.AddToCounter("Sell.Cash", 9000);
			XmlElement document = Domain.Journal.NewDocument("Sell");
			// The next document number and the shift not yet closed, so the sale falls in the open
			// shift.
			document.SetAttribute("number", (Domain.Printer.DocumentNumber + 1).ToString());
			document.SetAttribute("cashier", "1");
			document.SetAttribute("sum", "9000");
			document.SetAttribute("z", (Domain.Printer.ZReportNumber + 1).ToString());
			XmlElement item = Domain.Journal.AddChild(document, "item");
			foreach (string[] a in new[] { new[] { "code", "1001" }, new[] { "name", "Хлеб" }, new[] { "price", "4500" },
				new[] { "count", "2" }, new[] { "type", "Pieces" }, new[] { "sum", "9000" } })
				item.SetAttribute(a[0], a[1]);
			XmlElement payment = Domain.Journal.AddChild(document, "payment");
			payment.SetAttribute("type", "Cash");
			payment.SetAttribute("sum", "9000");
			// Added to the journal only after its item and payment children are built.
			Domain.Journal.Add(document);
		}

		/// <summary>
		/// Logs in as the cashier, opens the report menu, plays the steps and leaves the menus
		/// </summary>
		private static void InReportMenu(params Ui.Step[] steps)
		{
			// Cashier code, F10 for the extended menu and 3 for reports come first. Esc twice
			// after the steps leaves both menus.
			Ui.Sta(() => Ui.Run(new[] { Ui.On<CashierLoginForm>("1111\r"), Ui.On<MainForm>("{F10}"), Ui.On<ExtendedMenuForm>("3") }
				.Concat(steps).Concat(new[] { Ui.On<ReportForm>("\u001b"), Ui.On<ExtendedMenuForm>("\u001b") }).ToArray()));
		}

		[Fact]
		public void XReportPrintsTheShiftTotalsAndKeepsTheCounters()
		{
			Sell();
			decimal sales = Domain.Printer.GetCounter("Sell");
			// Counters are in kopecks and are divided by 100 to match the printed rubles.
			InReportMenu(Ui.On<ReportForm>("1"));
			Assert.Contains("X-ОТЧЁТ", Printed());
			Assert.Contains(Line("Продажи", sales / 100), Printed());
			Assert.Contains(Line("  Cash", Domain.Printer.GetCounter("Sell.Cash") / 100), Printed());
			// An X report only reads the counters and leaves them as they were.
			Assert.Equal(sales, Domain.Printer.GetCounter("Sell"));
			Assert.Equal("XReport", Domain.Journal.Documents(null).Last().GetAttribute("kind"));
		}

		[Fact]
		public void ZReportClosesTheDayAndASecondOnePrintsZeros()
		{
			Sell();
			decimal sales = Domain.Printer.GetCounter("Sell");
			int shift = Domain.Printer.ZReportNumber + 1;
			string first = null;
			// The first Z is captured before the second is printed. The second closes a shift with
			// no sales, so it shows zeros.
			InReportMenu(Ui.On<ReportForm>(f => { Ui.Type("2"); first = Printed(); Ui.Type("2"); }));
			Assert.Contains("Z-ОТЧЁТ", first);
			Assert.Contains("Смена " + shift, first);
			Assert.Contains(Line("Выручка", sales / 100), first);
			Assert.Contains(Line("Продажи", 0), Printed());
			Assert.Contains(Line("Выручка", 0), Printed());
			// Each Z closes one shift, so two reports leave the number one past the shift the sale
			// was in.
			Assert.Equal(shift + 1, Domain.Printer.ZReportNumber);
			// The Z report empties the counters.
			Assert.Empty(Domain.Printer.Counters);
			XmlElement z = Domain.Journal.Documents("ZReport").First(d => d.GetAttribute("z") == shift.ToString());
			// The Z document of the first shift keeps its sales in kopecks.
			Assert.Equal(sales.ToString(), z.GetAttribute("sum"));
		}

		/// <summary>
		/// A closed shift with one sale; returns its number
		/// </summary>
		private static int ClosedShift()
		{
			// A cashier is set before printing directly through the domain.
			Ui.Profile.Cashier = Ui.Profile.Cashiers[0];
			// The first Z closes whatever the shift held, so the returned shift has only the 90.00
			// sale.
			Domain.PrintReport(ReportType.ZByDate);
			Sell();
			Domain.PrintReport(ReportType.ZByDate);
			return Domain.Printer.ZReportNumber;
		}

		[Fact]
		public void ReportByZNumbersPrintsTheShiftsInTheRange()
		{
			int shift = ClosedShift();
			// The same number is given as the start and the end of the range.
			InReportMenu(Ui.On<ReportForm>("3"), Ui.On<ExtReportParamForm>(shift + "{Down}" + shift + "\r"));
			Assert.Contains("ОТЧЁТ ПО СМЕНАМ", Printed());
			Assert.Contains(Line("Смена " + shift + " " + DateTime.Now.ToString("dd.MM.yyyy"), 90), Printed());
			Assert.Contains(Line("Продажи", 90), Printed());
			// The shift before it is outside the range and must not be printed.
			Assert.DoesNotContain("Смена " + (shift - 1), Printed());
		}

		[Fact]
		public void AnEmptyNumberIsRefused()
		{
			string refused = null, printed = Printed();
			// Only the first number is typed; the second field is left empty.
			InReportMenu(Ui.On<ReportForm>("3"), Ui.On<ExtReportParamForm>("5\r"),
				Ui.On<MessageForm>(f => { refused = f.Controls[0].Text; Ui.Type("\r"); }),
				Ui.On<ExtReportParamForm>("\u001b"));
			Assert.Equal("Введите номер смены", refused);
			// Nothing new was printed.
			Assert.Equal(printed, Printed());
		}

		[Fact]
		public void PrinterMenuPrintsTheShiftsOfADateRange()
		{
			int shift = ClosedShift();
			string today = DateTime.Now.ToString("ddMMyyyy");
			// Option 2 of the extended menu asks for a date range and prints the shifts in it.
			Ui.Sta(() => Ui.Run(Ui.On<CashierLoginForm>("1111\r"), Ui.On<MainForm>("{F10}"), Ui.On<ExtendedMenuForm>("2"),
				Ui.On<ExtReportParamForm>(today + "{Down}" + today + "\r"), Ui.On<ExtendedMenuForm>("\u001b")));
			Assert.Contains("Период с " + DateTime.Now.ToString("dd.MM.yyyy"), Printed());
			Assert.Contains(Line("Смена " + shift + " " + DateTime.Now.ToString("dd.MM.yyyy"), 90), Printed());
		}

		[Fact]
		public void SavedSalesAndThePrintersUserReportArePrinted()
		{
			Sell();
			string number = Domain.Journal.Documents("Sell").Last().GetAttribute("number"), savedSales = null;
			// 5 prints saved sales, captured before 6 opens the user reports, where F5 prints.
			InReportMenu(Ui.On<ReportForm>(f => { Ui.Type("5"); savedSales = Printed(); Ui.Type("6"); }),
				Ui.On<TextPrinterUserReportsForm>("{F5}"));
			Assert.Contains("ОТЧЁТ СОХРАНЁННЫХ ПРОДАЖ", savedSales);
			Assert.Contains("N " + number + " ", savedSales);
			Assert.Contains("ОТЧЁТ ПОЛЬЗОВАТЕЛЯ", Printed());
			// The user report lists the counters by name.
			Assert.Contains(Line("Sell.Cash", Domain.Printer.GetCounter("Sell.Cash") / 100), Printed());
		}

		[Fact]
		public void ExtendedReportIsShownInTheReportViewer()
		{
			Sell();
			string today = DateTime.Now.ToString("ddMMyyyy"), shown = null;
			// Option 4 lists the extended reports, and the third is chosen. Enter closes the
			// viewer once its text is read.
			InReportMenu(Ui.On<ReportForm>("4"), Ui.On<ChooseExtReportForm>("{Down}{Down}\r"),
				Ui.On<ExtReportParamForm>(today + "{Down}" + today + "\r"),
				Ui.On<FastReportForm>(f => { shown = f.Controls.OfType<AxTfrxPreviewX>().Single().Text; Ui.Type("\r"); }),
				Ui.On<ChooseExtReportForm>("\u001b"));
			Assert.Contains("Продажи по товарам за период", shown);
			// The shift is the open one, one past the last Z.
			Assert.Contains("Касса 1, зал 1, смена " + (Domain.Printer.ZReportNumber + 1), shown);
			Assert.Contains("1001 Хлеб", shown);
		}

		[Fact]
		public void AdministrationShowsSettingsAboutSyncsAndEndsTheProgram()
		{
			string settings = null, about = null, sync = null;
			// Administration asks for raised permissions. Options 1 to 3 show a message, the about
			// form and another message, each closed by Enter, and F4 ends the program.
			Ui.Sta(() => Ui.Run(Ui.On<CashierLoginForm>("1111\r"), Ui.On<MainForm>("{F10}"), Ui.On<ExtendedMenuForm>("4"),
				Ui.On<RisePermissionsForm>(";9999?"), Ui.On<AdministrationForm>("1"),
				Ui.On<MessageForm>(f => { settings = f.Controls[0].Text; Ui.Type("\r"); }), Ui.On<AdministrationForm>("2"),
				Ui.On<AboutForm>(f => { about = f.Controls[0].Text; Ui.Type("\r"); }), Ui.On<AdministrationForm>("3"),
				Ui.On<MessageForm>(f => { sync = f.Controls[0].Text; Ui.Type("\r"); }), Ui.On<AdministrationForm>("{F4}")));
			Assert.StartsWith("Касса 1, торговый зал 1", settings);
			Assert.Contains("Кассир: Иванова Анна", about);
			// The sync message counts the articles of the loaded catalogue.
			Assert.Equal("Справочник товаров загружен: товаров " + Domain.Catalogue.Articles.Count, sync);
		}
	}
}
