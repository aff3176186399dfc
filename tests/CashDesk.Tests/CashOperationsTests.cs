/*
 * Tests the cashier menu and the main form's own tools: cash in and out in one or several
 * currencies, the drawer, the money-counting calculators, receipt copies, article and card lookup,
 * exchange rates, date entry and the Message.sys line. Most tests prepend Menu through FromMenu;
 * OneCurrency also trims the profile's printer currencies to the base currency for the run and
 * restores them afterwards. Results are checked in Domain's journal and cash sums, the drawer log
 * and the printed text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using QuaneRen.Devices.Printers;
using QuaneRen.MP2003.CashDesk;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using Xunit;

using static CashDesk.Tests.Ui;

namespace CashDesk.Tests
{
	/// <summary>
	/// The cashier menu: each test logs in, opens F10, 1 and plays the cashier's keys.
	/// </summary>
	public class CashOperationsTests
	{
		/// <summary>
		/// Login with code 1111, F10 for the extended menu, 1 for the cashier menu; FromMenu plays
		/// these before each test's own steps.
		/// </summary>
		private static readonly Ui.Step[] Menu = {
			Ui.On<CashierLoginForm>("1111\r"), Ui.On<MainForm>("{F10}"), Ui.On<ExtendedMenuForm>("1") };

		/// <summary>
		/// xUnit builds a new instance for every test, so Ui.Fresh runs before each one.
		/// </summary>
		public CashOperationsTests()
		{
			Ui.Fresh();
		}

		private static void FromMenu(params Ui.Step[] steps)
		{
			List<Ui.Step> all = new List<Ui.Step>(Menu);
			all.AddRange(steps);
			Ui.Sta(() => Ui.Run(all.ToArray()));
		}

		/// <summary>
		/// Runs the steps with the printer taking the base currency only (the one-currency cash in/out screen)
		/// </summary>
		private static void OneCurrency(params Ui.Step[] steps)
		{
			// Copied before RemoveAll, which changes the shared list in place; the finally block
			// puts the copy back even when a step or assertion fails, so later tests see every
			// currency.
			List<PrinterCurrency> currencies = new List<PrinterCurrency>(Ui.Profile.PrinterCurrency);
			Ui.Profile.PrinterCurrency.RemoveAll(c => c.Id != Ui.Profile.CurrencyId);
			try { FromMenu(steps); }
			finally
			{
				Ui.Profile.PrinterCurrency.Clear();
				Ui.Profile.PrinterCurrency.AddRange(currencies);
			}
		}

		private static string Printed
		{
			// Carriage returns are dropped so expected text can use "\n" alone.
			get { return File.ReadAllText(Domain.Printer.OutputFile).Replace("\r", ""); }
		}

		[Fact]
		public void CashInAndCashOutChangeTheDrawerSumAndArePrinted()
		{
			OneCurrency(
				Ui.On<CashierForm>("{F5}"),
				Ui.On<CashIOForm>("500\r{F2}"),
				Ui.On<CashierForm>("{F5}"),
				Ui.On<CashIOForm>("{Down}200\r{F3}"),
				Ui.On<CashierForm>(f => { }));
			// 500 put in minus 200 taken out leaves 300.00.
			Assert.Equal("300.00", Domain.SumInCashBox.ToString());
			Assert.Equal("Инкассация", Domain.Journal.Documents("CashOut")[0].GetAttribute("reason"));
			Assert.Contains("ИЗЪЯТИЕ  N 2", Printed);
			Assert.Contains("Сумма: 200.00 RUB\nВ денежном ящике: 300.00 RUB", Printed);
			// One drawer log line per cash operation: the cash-in and the cash-out each opened it
			// once.
			Assert.Equal(2, File.ReadAllLines(Domain.Drawer.LogFile).Length);
		}

		[Fact]
		public void CashOutPastTheDrawerSumIsRefusedAndAnEmptyAmountDoesNothing()
		{
			string refused = null;
			OneCurrency(
				Ui.On<CashierForm>("{F5}"),
				// an empty amount is not taken: the screen stays
				Ui.On<CashIOForm>("{F3}"),
				Ui.On<CashIOForm>("100\r{F3}"),
				Ui.On<MessageForm>(f => { refused = f.Controls[0].Text; Ui.Type("\r"); }),
				Ui.On<CashIOForm>("\u001b"),
				Ui.On<CashierForm>(f => { }));
			// Nothing was put in, so the drawer holds 0.00 and 100 is refused.
			Assert.Equal("Сумма изъятия 100.00 RUB больше суммы в денежном ящике 0.00 RUB", refused);
			// Expects the journal to hold no document after the empty entry, the refusal and
			// Escape.
			Assert.Empty(Domain.Journal.Documents(null));
		}

		[Fact]
		public void SeveralCurrenciesAreKeptApart()
		{
			string refused = null;
			FromMenu(
				Ui.On<CashierForm>("{F5}"),
				// rows: RUB, USD, EUR; Down goes to the next currency
				Ui.On<CashIOFormMultyCurrency>("100\r{Down}20\r{F2}"),
				Ui.On<CashierForm>("{F5}"),
				Ui.On<CashIOFormMultyCurrency>("{Down}50\r{F3}"),
				Ui.On<MessageForm>(f => { refused = f.Controls[0].Text; Ui.Type("\r"); }),
				Ui.On<CashIOFormMultyCurrency>("\u001b"),
				Ui.On<CashierForm>(f => { }));
			// 643 and 840 are the ISO 4217 numeric codes of RUB and USD; each currency keeps its
			// own sum.
			Assert.Equal(100m, Domain.GetSumInCashBox(643));
			Assert.Equal(20m, Domain.GetSumInCashBox(840));
			// The cash-out was typed on the second row, USD, where only 20 had been put in.
			Assert.Equal("Сумма изъятия 50.00 USD больше суммы в денежном ящике 20.00 USD", refused);
			// Putting in two currencies at once records one CashIn per currency, the USD one
			// second.
			Assert.Equal("840", Domain.Journal.Documents("CashIn")[1].GetAttribute("currency"));
		}

		[Fact]
		public void TheDrawerOpensFromTheMenu()
		{
			FromMenu(Ui.On<CashierForm>("{F6}"), Ui.On<CashierForm>(f => { }));
			Assert.EndsWith("открыт", File.ReadAllText(Domain.Drawer.LogFile).Trim());
		}

		[Fact]
		public void CalculatorTotalsTheCountsAndClearAsksFirst()
		{
			string total = null, kept = null, cleared = null;
			FromMenu(
				Ui.On<CashierForm>("{F8}"),
				// 2 x 5000, 3 x 2000, then the coins column: 15 x 10 rub
				Ui.On<CashCalculatorNewForm>("2{Down}3{Right}{Up}15"),
				Ui.On<CashCalculatorNewForm>(f => { total = Text(f, "sumLabel"); Ui.Type("{Delete}"); }),
				Ui.On<MessageForm>("\u001b"),
				Ui.On<CashCalculatorNewForm>(f => { kept = Text(f, "sumLabel"); Ui.Type("{Delete}"); }),
				Ui.On<MessageForm>("\r"),
				Ui.On<CashCalculatorNewForm>(f => { cleared = Text(f, "sumLabel"); Ui.Type("\u001b"); }),
				Ui.On<CashierForm>(f => { }));
			// 2 x 5000 + 3 x 2000 = 16000, plus 15 x 10 = 150, gives 16150.00.
			Assert.Equal("16150.00 руб.", total);
			// Escape on the confirmation keeps the counts; Enter clears them to 0.00.
			Assert.Equal(total, kept);
			Assert.Equal("0.00 руб.", cleared);
		}

		[Fact]
		public void ReceiptCopyIsPrintedFromTheMenu()
		{
			// A Sell added to the journal before login is the receipt the copy screen offers by
			// its number.
			System.Xml.XmlElement sell = Domain.Journal.NewDocument("Sell");
			sell.SetAttribute("number", "7");
			sell.SetAttribute("sum", "4500");
			Domain.Journal.Add(sell);
			string offered = null;
			FromMenu(
				Ui.On<CashierForm>("{F9}"),
				Ui.On<EnterNumberForm>(f => { offered = Text(f, "numberLabel"); Ui.Type("\r"); }),
				Ui.On<CashierForm>(f => { }));
			Assert.Equal("7", offered);
			Assert.Contains("КОПИЯ ЧЕКА", Printed);
			Assert.Contains("Продажа N 7", Printed);
		}

		[Fact]
		public void LookupShowsTheArticleAndTheCardAndRefusesAnUnknownCode()
		{
			string article = null, package = null, scanned = null, unknown = null, client = null;
			FromMenu(
				Ui.On<CashierForm>("{F7}"),
				Ui.On<FindArticleExtForm>(f => { Ui.Type("4600000000093\r"); scanned = Text(f, "lblArtUnitName") + " " + Text(f, "lblArtPrice"); }),
				Ui.On<FindArticleExtForm>(f => { Ui.Type("1002\r"); article = Text(f, "lblArtName") + " " + Text(f, "lblArtPrice"); Ui.Type("{F6}"); package = Text(f, "lblArtUnitName") + " " + Text(f, "lblArtPrice") + " " + Text(f, "lblArtDescription"); }),
				Ui.On<FindArticleExtForm>(f => { Ui.Type("777\r"); unknown = Text(f, "lblArtError"); Ui.Type("{F8};2000001?"); client = Text(f, "lblClientName"); }),
				Ui.On<FindArticleExtForm>("{F8}"),
				Ui.On<CashierForm>(f => { }));
			// A scanned package barcode shows the package and its price; F6 switches the article
			// code 1002 from the unit to its package.
			Assert.Equal("Товар: Молоко 1 л 89.00", article);
			// the price and the description follow the package chosen or scanned
			Assert.Equal("Упаковка 6 шт 510.00 Упаковка 6 шт: 6 x Молоко 1 л", package);
			Assert.Equal("Упаковка 6 шт 510.00", scanned);
			Assert.Equal("Товар с кодом 777 не найден", unknown);
			// The card is typed as a magnetic track with ";" start and "?" end sentinels; the
			// second F8 leaves the lookup.
			Assert.Equal("Клиент: Смирнов Павел", client);
		}

		[Fact]
		public void ExchangeRatesAreSavedForThePrinterCurrencies()
		{
			string saved = null;
			Ui.Sta(() => Ui.Run(
				Ui.On<CashierLoginForm>("1111\r"),
				Ui.On<MainForm>("{F7}"),
				// USD is the first row, KZT (third) is entered per 100
				Ui.On<EnterExchangeRatesForm>("92.5{Down}{Down}21{F10}"),
				Ui.On<MainForm>(f => saved = Ui.Profile.LoadData("Currencies.xml").OuterXml)));
			// 92.5 typed on the first row sets the USD rate in PrinterCurrency and is saved as
			// rate="92.5".
			Assert.Equal(92.5m, Ui.Profile.PrinterCurrency.Find(c => c.Code == "USD").Rate);
			// KZT is entered per 100 units, so 21 becomes 21 / 100 = 0.21.
			Assert.Equal(0.21m, Ui.Profile.Currencies.Find(c => c.Abbreviature == "KZT").Rate);
			Assert.Contains("rate=\"92.5\"", saved);
		}

		[Fact]
		public void DateAndTimeAreEnteredOrRefused()
		{
			// refused starts as MinValue so that Assert.Null proves Escape made EnterDateTime
			// return null.
			DateTime? entered = null, refused = DateTime.MinValue;
			Ui.Sta(() => Ui.Run(
				Ui.On<CashierLoginForm>("1111\r"),
				Ui.On<MainForm>(f => entered = Domain.EnterDateTime("Дата и время", DateTime.Now)),
				// the time field is first, Tab goes to the date
				Ui.On<EnterDateTimeForm>("1530{Tab}25122025\r"),
				Ui.On<MainForm>(f => refused = Domain.EnterDateTime("Дата и время", DateTime.Now)),
				Ui.On<EnterDateTimeForm>("\u001b"),
				Ui.On<MainForm>(f => { })));
			// 1530 fills the time as 15:30 and 25122025 the date as 25.12.2025.
			Assert.Equal(new DateTime(2025, 12, 25, 15, 30, 0), entered);
			Assert.Null(refused);
		}

		[Fact]
		public void CashCalculatorOfTheMainFormTotalsTheRowsClearsAndCloses()
		{
			string total = null, cleared = null;
			Ui.Sta(() => Ui.Run(
				Ui.On<CashierLoginForm>("1111\r"),
				Ui.On<MainForm>("{F5}"),
				// 2 x 500 rub, 3 x 200 rub, then the coins column: 4 x 25 kop
				Ui.On<CashCalculatorForm>(f => { Ui.Type("2{Down}3{Right}4"); total = Text(f, "sumLabel"); Ui.Type("{Delete}"); }),
				Ui.On<MessageForm>("\r"),
				Ui.On<CashCalculatorForm>(f => { cleared = Text(f, "sumLabel"); Ui.Type("\u001b"); }),
				Ui.On<MainForm>(f => { })));
			// 2 x 500 + 3 x 200 = 1600, plus 4 coins of 25 kopecks = 1.00, gives 1601.00.
			Assert.Equal("1601.00 руб.", total);
			Assert.Equal("0.00 руб.", cleared);
		}

		[Fact]
		public void MainFormShowsALineOfMessageSys()
		{
			string shown = null;
			Ui.Sta(() => Ui.Run(
				Ui.On<CashierLoginForm>("1111\r"),
				Ui.On<MainForm>(f => shown = f.Controls.Find("bottomPanel", true)[0].Controls[0].Text)));
			// Message.sys is read in code page 1251; the bottom panel's first control must show
			// one of its lines.
			string[] lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Message.sys"), System.Text.Encoding.GetEncoding(1251));
			Assert.Contains(shown, lines);
		}
	}
}
