// Stand-in for the fiscal printer (KKM): prints every document as text lines to printer.txt in its
// folder and keeps the fiscal counters (by name) and the Z report number in printer-state.xml;
// the lines shown on its display are kept in DisplayLines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace QuaneRen.Devices.Printers
{
	/// <summary>
	/// Фискальный принтер, печатающий в текстовый файл
	/// </summary>
	public class TextFiscalPrinter
	{
		private readonly string outputFile;
		private readonly string stateFile;
		private readonly Dictionary<string, decimal> counters = new Dictionary<string, decimal>();
		private int documentNumber;
		private int zReportNumber;

		public TextFiscalPrinter(string directory)
		{
			outputFile = Path.Combine(directory, "printer.txt");
			stateFile = Path.Combine(directory, "printer-state.xml");
			if (!File.Exists(stateFile))
				return;
			XmlDocument state = new XmlDocument();
			state.Load(stateFile);
			documentNumber = int.Parse(state.DocumentElement.GetAttribute("document"));
			zReportNumber = int.Parse(state.DocumentElement.GetAttribute("z"));
			foreach (XmlElement counter in state.DocumentElement.ChildNodes)
				counters[counter.GetAttribute("name")] = decimal.Parse(counter.GetAttribute("value"), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Файл, в который печатает принтер
		/// </summary>
		public string OutputFile { get { return outputFile; } }

		/// <summary>
		/// Номер последнего напечатанного документа
		/// </summary>
		public int DocumentNumber { get { return documentNumber; } }

		/// <summary>
		/// Номер последнего Z-отчёта (смены)
		/// </summary>
		public int ZReportNumber { get { return zReportNumber; } }

		/// <summary>
		/// Напечатать документ; возвращает его номер
		/// </summary>
		public int Print(string title, IEnumerable<string> lines)
		{
			documentNumber++;
			StringBuilder text = new StringBuilder();
			text.AppendLine("========================================");
			text.AppendLine(string.Format("{0}  N {1}  {2:dd.MM.yyyy HH:mm}", title, documentNumber, DateTime.Now));
			text.AppendLine("----------------------------------------");
			foreach (string line in lines)
				text.AppendLine(line);
			File.AppendAllText(outputFile, text.ToString(), Encoding.UTF8);
			SaveState();
			return documentNumber;
		}

		/// <summary>
		/// Добавить сумму к счётчику принтера
		/// </summary>
		public void AddToCounter(string name, decimal value)
		{
			counters[name] = GetCounter(name) + value;
			SaveState();
		}

		public decimal GetCounter(string name)
		{
			decimal value;
			return counters.TryGetValue(name, out value) ? value : 0;
		}

		/// <summary>
		/// Счётчики смены
		/// </summary>
		public IDictionary<string, decimal> Counters { get { return counters; } }

		/// <summary>
		/// Закрыть смену: номер Z-отчёта растёт, счётчики обнуляются
		/// </summary>
		public int CloseDay()
		{
			zReportNumber++;
			counters.Clear();
			SaveState();
			return zReportNumber;
		}

		private void SaveState()
		{
			XmlDocument state = new XmlDocument();
			XmlElement root = state.CreateElement("printer");
			root.SetAttribute("document", documentNumber.ToString());
			root.SetAttribute("z", zReportNumber.ToString());
			foreach (KeyValuePair<string, decimal> counter in counters)
			{
				XmlElement element = state.CreateElement("counter");
				element.SetAttribute("name", counter.Key);
				element.SetAttribute("value", counter.Value.ToString(CultureInfo.InvariantCulture));
				root.AppendChild(element);
			}
			state.AppendChild(root);
			state.Save(stateFile);
		}

		private readonly Dictionary<DisplayLineType, string> displayLines = new Dictionary<DisplayLineType, string>();

		/// <summary>
		/// Строки, показанные на дисплее принтера
		/// </summary>
		public IDictionary<DisplayLineType, string> DisplayLines { get { return displayLines; } }

		public void ShowDisplayLine(string text, DisplayLineType line)
		{
			displayLines[line] = text;
		}
	}
}
