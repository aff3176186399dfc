// Stand-in for FastReport's report object (FastReport ActiveX, TfrxReportClass): loads a report file as
// text, puts the variables set into its [Name] places and keeps the prepared text for the preview.
using System;
using System.Collections.Generic;
using System.IO;

namespace FastReport
{
	/// <summary>
	/// Отчёт FastReport
	/// </summary>
	public class TfrxReportClass
	{
		/// <summary>
		/// Параметры отчёта
		/// </summary>
		public class TfrxReportOptions
		{
			public string ConnectionName { get; set; }
		}

		/// <summary>
		/// Параметры печати
		/// </summary>
		public class TfrxPrintOptions
		{
			public string Printer { get; set; }
			public bool ShowDialog { get; set; }
		}

		private readonly Dictionary<string, object> variables = new Dictionary<string, object>();
		private readonly TfrxReportOptions reportOptions = new TfrxReportOptions();
		private readonly TfrxPrintOptions printOptions = new TfrxPrintOptions();
		private string template = "";

		public TfrxReportOptions ReportOptions { get { return reportOptions; } }
		public TfrxPrintOptions PrintOptions { get { return printOptions; } }
		public int MainWindowHandle { get; set; }

		/// <summary>
		/// Текст подготовленного отчёта
		/// </summary>
		public string PreparedText { get; private set; }

		public void LoadReportFromFile(string fileName)
		{
			template = File.ReadAllText(fileName);
		}

		public void SetVariable(string name, object value)
		{
			variables[name] = value;
		}

		public bool PrepareReport(bool clearLastReport)
		{
			string text = template;
			foreach (KeyValuePair<string, object> variable in variables)
				text = text.Replace("[" + variable.Key + "]", Convert.ToString(variable.Value));
			PreparedText = text;
			return true;
		}
	}
}
