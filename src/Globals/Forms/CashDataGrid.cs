using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace QuaneRen.MP2003.CashDesk.Globals.Forms
{
	/// <summary>
	/// Таблица кассового экрана (строки выбираются клавишами экрана и мышью); не берёт фокус ввода.
	/// Окно создаётся сразу: Mono не даёт выбрать строку таблицы, у которой ещё нет окна.
	/// Mono не перестраивает таблицу, если стиль (MappingName, колонки) задан после источника данных:
	/// источник подключается заново
	/// </summary>
	public class CashDataGrid : DataGrid
	{
		public CashDataGrid()
		{
			SetStyle(ControlStyles.Selectable, false);
			CreateHandle();
			TableStyles.CollectionChanged += TableStyles_CollectionChanged;
		}

		private void TableStyles_CollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			foreach (DataGridTableStyle style in TableStyles)
			{
				style.MappingNameChanged -= Style_Changed;
				style.MappingNameChanged += Style_Changed;
				style.GridColumnStyles.CollectionChanged -= Style_Changed;
				style.GridColumnStyles.CollectionChanged += Style_Changed;
			}
		}

		private void Style_Changed(object sender, EventArgs e)
		{
			object source = DataSource;
			if (source == null)
				return;
			DataSource = null;
			DataSource = source;
		}
	}
}
