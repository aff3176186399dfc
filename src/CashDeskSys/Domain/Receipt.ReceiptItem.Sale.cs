using System.Collections.Generic;

using QuaneRen.Globals.Units;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	public partial class Receipt
	{
		public partial class ReceiptItem
		{
			/// <summary>
			/// Ход тарификации позиции
			/// </summary>
			public enum ReceiptItemTarifficationStatus
			{
				tsNone,
				tsStart,
				tsPause,
				Ended,
			}

			private Article.Package currentPackage;

			internal void SetPackage(Article.Package package)
			{
				currentPackage = package;
			}

			/// <summary>
			/// Упаковка, в которой продаётся позиция (единица товара - тоже упаковка);
			/// при смене цена позиции - цена упаковки, количество - в упаковках
			/// </summary>
			public Article.Package CurrentPackage
			{
				get { return currentPackage ?? article.Units[0]; }
				set
				{
					currentPackage = value;
					if (article.Price != null)
						Price = value.Price;
					receipt.OnStatusChanged();
				}
			}

			public int PackId { get { return CurrentPackage.PackId; } }

			/// <summary>
			/// Упаковки, в которых продаётся товар
			/// </summary>
			public List<Article.Package> Packages { get { return article.Units; } }

			/// <summary>
			/// Количество для показа и ввода
			/// </summary>
			public Quantity CountView { get { return Count; } }

			/// <summary>
			/// Цена, введённая кассиром
			/// </summary>
			public Money ManualPrice
			{
				set
				{
					Price = value;
					receipt.OnStatusChanged();
				}
			}

			/// <summary>
			/// Наименьшая цена при вводе (не ограничена)
			/// </summary>
			public Money MinPrice { get { return new Money(0); } }

			/// <summary>
			/// Цена вводится с клавиатуры, не сканером
			/// </summary>
			public bool IsScanerPriceEnter { get { return false; } }
			public bool IsKeyBoardPriceEnter { get { return true; } }

			public string ArticleNameForView { get { return IsModificator ? "   + " + ArticleName : ArticleName; } }

			/// <summary>
			/// Строка под таблицей чека: код, упаковка, цена
			/// </summary>
			public string ArticleInfo
			{
				get { return "Код " + article.ArticleCode + ", " + UnitName + ", цена " + Price; }
			}

			/// <summary>
			/// Стоимость позиции с учётом скидки
			/// </summary>
			public Money Cost { get { return TotalCost - TotalDiscountSum; } }

			#region Marking, serial numbers, warranty; not used at this cash desk: second currency, additions, tickets
			public Money PriceAdditionalCurrency { get { return new Money(0); } }

			/// <summary>
			/// Отметка маркированного товара в таблице чека
			/// </summary>
			public string IsMarkView { get { return NeedSiEnter || NeedUkzEnter || NeedSiOrUkzEnter ? "М" : ""; } }

			public bool NeedSiEnter { get { return CurrentPackage.NeedSiEnter; } }
			public bool NeedUkzEnter { get { return CurrentPackage.NeedUkzEnter; } }
			public bool NeedSiOrUkzEnter { get { return CurrentPackage.NeedSiOrUkzEnter; } }
			public string Si { get; set; }
			public string Ukz { get; set; }
			/// <summary>
			/// GTIN в коде маркировки: штрихкод упаковки с ведущим нулём
			/// </summary>
			public string Gtin { get { return "0" + CurrentPackage.BarCode; } }

			public bool NeedSerialNumberEnter { get { return article.NeedSerialNumberEnter; } }
			public bool NeedPartyNumberEnter { get { return article.NeedPartyNumberEnter; } }
			public bool NeedPrintWarranty { get { return article.WarrantyMonths > 0; } }
			public string SerialNumber { get; set; }
			public string PartyNumber { get; set; }

			public bool IsAddition { get { return false; } }
			public bool IsTicket { get { return false; } }
			#endregion
		}
	}
}
