// Stand-in for the restaurant's kitchen (service) printer: prints order tickets, cancellations and
// waiter calls as text lines to kitchen.txt in its folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace QuaneRen.Devices.Printers
{
	/// <summary>
	/// Принтер кухни, печатающий в текстовый файл
	/// </summary>
	public class TextKitchenPrinter
	{
		private readonly string outputFile;

		public TextKitchenPrinter(string directory)
		{
			outputFile = Path.Combine(directory, "kitchen.txt");
		}

		/// <summary>
		/// Файл, в который печатает принтер
		/// </summary>
		public string OutputFile { get { return outputFile; } }

		public void Print(string title, IEnumerable<string> lines)
		{
			StringBuilder text = new StringBuilder();
			text.AppendLine("========================================");
			text.AppendLine(string.Format("{0}  {1:dd.MM.yyyy HH:mm}", title, DateTime.Now));
			foreach (string line in lines)
				text.AppendLine(line);
			File.AppendAllText(outputFile, text.ToString(), Encoding.UTF8);
		}
	}
}
