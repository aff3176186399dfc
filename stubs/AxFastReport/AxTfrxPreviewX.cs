// Stand-in for FastReport's ActiveX preview (AxFastReport.AxTfrxPreviewX): a plain read-only text box
// showing the prepared report's text; Print appends the text to the report printer's file (PrintOptions.Printer)
// beside the program.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using FastReport;

namespace AxFastReport
{
	/// <summary>
	/// Просмотр отчёта FastReport
	/// </summary>
	public class AxTfrxPreviewX : TextBox, ISupportInitialize
	{
		public AxTfrxPreviewX()
		{
			Multiline = true;
			ReadOnly = true;
			ScrollBars = ScrollBars.Both;
			WordWrap = false;
			TabStop = false;
			Font = new Font(FontFamily.GenericMonospace, 11F);
		}

		public TfrxReportClass Report { get; set; }
		public frxZoomMode ZoomMode { get; set; }
		public AxHost.State OcxState { get; set; }

		public void Init()
		{
		}

		public void Lock()
		{
		}

		/// <summary>
		/// Показать подготовленный отчёт
		/// </summary>
		public void Unlock()
		{
			Lines = Report.PreparedText.Replace("\r", "").Split('\n');
		}

		public void Print()
		{
			File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Report.PrintOptions.Printer),
				Text + Environment.NewLine);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
