/*
 * Reads the cash desk's currencies lazily from Currencies.xml and wraps each currency element, so
 * its attributes are parsed on every read. The printer currency list is built from the currencies
 * flagged for the printer. Rate changes are written straight into the XML element;
 * SaveCurrencyRates copies them to the printer list and saves the document.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

using QuaneRen.Devices.Printers;

namespace QuaneRen.MP2003.CashDesk.Globals
{
	/// <summary>
	/// Валюты кассы и их курсы (data/Currencies.xml)
	/// </summary>
	public partial class CashProfile
	{
		/// <summary>
		/// Валюта кассы
		/// </summary>
		public class CurrencyInfo
		{
			private readonly XmlElement data;

			public CurrencyInfo(XmlElement data)
			{
				this.data = data;
			}

			public int Id { get { return int.Parse(data.GetAttribute("id")); } }
			public string Abbreviature { get { return data.GetAttribute("code"); } }
			public string Name { get { return data.GetAttribute("name"); } }

			/// <summary>
			/// Курс: сколько единиц базовой валюты стоит единица валюты
			/// </summary>
			public decimal Rate
			{
				get { return Number("rate"); }
				// Invariant culture writes a decimal point whatever the machine's locale, which
				// matches the parse in Number.
				set { data.SetAttribute("rate", value.ToString(CultureInfo.InvariantCulture)); }
			}

			public decimal MinBanknote { get { return Number("minBanknote"); } }
			/// <summary>
			/// The cast truncates, so "2.9" gives 2.
			/// </summary>
			public int DecimalPlace { get { return (int)Number("decimalPlace"); } }

			/// <summary>
			/// Валюта принтера
			/// </summary>
			public bool IsPrinterCurrency { get { return data.GetAttribute("printer") == "true"; } }

			private decimal Number(string name)
			{
				// A missing attribute gives an empty string, which decimal.Parse rejects with a
				// FormatException.
				return decimal.Parse(data.GetAttribute(name), CultureInfo.InvariantCulture);
			}
		}

		public partial class CashParameters
		{
			/// <summary>
			/// Валюты, курс которых вводится за 10 единиц
			/// </summary>
			public List<int> CurrencyPer10 { get { return Numbers("CurrencyPer10"); } }

			/// <summary>
			/// Валюты, курс которых вводится за 100 единиц
			/// </summary>
			public List<int> CurrencyPer100 { get { return Numbers("CurrencyPer100"); } }

			private List<int> Numbers(string name)
			{
				List<int> result = new List<int>();
				// The ids are separated by spaces. A missing value gives an empty list, and empty
				// entries from repeated spaces are skipped; for example, "1  5" gives 1 and 5.
				foreach (string number in (Value(name) ?? "").Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
					result.Add(int.Parse(number));
				return result;
			}
		}

		private XmlElement currencyData;
		private List<CurrencyInfo> currencies;
		private List<PrinterCurrency> printerCurrency;

		/// <summary>
		/// Все валюты кассы
		/// </summary>
		public List<CurrencyInfo> Currencies
		{
			get
			{
				if (currencies == null)
				{
					currencyData = LoadData("Currencies.xml");
					currencies = new List<CurrencyInfo>();
					foreach (XmlElement currency in currencyData.SelectNodes("currency"))
						currencies.Add(new CurrencyInfo(currency));
				}
				return currencies;
			}
		}

		/// <summary>
		/// Валюты фискального принтера
		/// </summary>
		public List<PrinterCurrency> PrinterCurrency
		{
			get
			{
				if (printerCurrency == null)
				{
					// The list is built only once from the printer flags. Later flag changes are
					// not picked up; only rates are refreshed, by SaveCurrencyRates.
					printerCurrency = new List<PrinterCurrency>();
					foreach (CurrencyInfo currency in Currencies)
						if (currency.IsPrinterCurrency)
							printerCurrency.Add(new PrinterCurrency { Id = currency.Id, Code = currency.Abbreviature, Name = currency.Name,
								Rate = currency.Rate, MinBanknote = currency.MinBanknote, DecimalPlace = currency.DecimalPlace });
				}
				return printerCurrency;
			}
		}

		/// <summary>
		/// Сохранить курсы валют в data/Currencies.xml; валюты принтера получают новые курсы
		/// </summary>
		public void SaveCurrencyRates()
		{
			foreach (CurrencyInfo currency in Currencies)
			{
				// Currencies are matched by id, so a currency not flagged for the printer finds
				// nothing and is skipped.
				PrinterCurrency printer = PrinterCurrency.Find(p => p.Id == currency.Id);
				if (printer != null)
					printer.Rate = currency.Rate;
			}
			currencyData.OwnerDocument.Save(Path.Combine(dataDirectory, "Currencies.xml"));
		}
	}
}
