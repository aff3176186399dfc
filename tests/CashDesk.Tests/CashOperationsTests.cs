using System;

using QuaneRen.MP2003.CashDesk;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using Xunit;

namespace CashDesk.Tests
{
	public class CashOperationsTests
	{
		private static CashDeskDomainService Domain
		{
			get { return CashDeskDomainService.GetUniqueInstance(); }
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
			Assert.Equal(92.5m, Ui.Profile.PrinterCurrency.Find(c => c.Code == "USD").Rate);
			Assert.Equal(0.21m, Ui.Profile.Currencies.Find(c => c.Abbreviature == "KZT").Rate);
			Assert.Contains("rate=\"92.5\"", saved);
		}

		[Fact]
		public void DateAndTimeAreEnteredOrRefused()
		{
			DateTime? entered = null, refused = DateTime.MinValue;
			Ui.Sta(() => Ui.Run(
				Ui.On<CashierLoginForm>("1111\r"),
				Ui.On<MainForm>(f => entered = Domain.EnterDateTime("Дата и время", DateTime.Now)),
				// the time field is first, Tab goes to the date
				Ui.On<EnterDateTimeForm>("1530{Tab}25122025\r"),
				Ui.On<MainForm>(f => refused = Domain.EnterDateTime("Дата и время", DateTime.Now)),
				Ui.On<EnterDateTimeForm>("\u001b"),
				Ui.On<MainForm>(f => { })));
			Assert.Equal(new DateTime(2025, 12, 25, 15, 30, 0), entered);
			Assert.Null(refused);
		}
	}
}
