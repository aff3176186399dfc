/*
 * Holds the result of an article search by name as a DataSet with one table, FINDART, whose six
 * columns are added in the table's constructor. The set adds that table to Tables when it is
 * built, and the table's rows are FINDARTRow, so callers can read the pack id as an int.
 */
using System;
using System.Data;

using FindArt = QuaneRen.MP2003.CashDesk.Globals.Const.Tables.FindArt;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Результат поиска товара по названию: строка на товар
	/// </summary>
	public class FindArtDataSet : DataSet
	{
		public class FINDARTDataTable : DataTable
		{
			public FINDARTDataTable() : base(FindArt.TableName)
			{
				Columns.Add(FindArt.PackId, typeof(int));
				Columns.Add(FindArt.ArtCode, typeof(string));
				Columns.Add(FindArt.ArtName, typeof(string));
				Columns.Add(FindArt.PackName, typeof(string));
				Columns.Add(FindArt.PackPrice, typeof(decimal));
				Columns.Add(FindArt.PackPriceAdditionalCurrency, typeof(decimal));
			}

			protected override Type GetRowType()
			{
				return typeof(FINDARTRow);
			}

			/// <summary>
			/// DataTable.NewRow creates rows through this hook, so every row of this table is a
			/// FINDARTRow; GetRowType above must name the same class.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new FINDARTRow(builder);
			}
		}

		public class FINDARTRow : DataRow
		{
			internal FINDARTRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>
			/// Код упаковки товара (для основной единицы - код товара)
			/// </summary>
			public int PACKID { get { return (int)this[FindArt.PackId]; } }
		}

		private readonly FINDARTDataTable findArt = new FINDARTDataTable();

		public FindArtDataSet()
		{
			Tables.Add(findArt);
		}

		public FINDARTDataTable FINDART { get { return findArt; } }
	}
}
