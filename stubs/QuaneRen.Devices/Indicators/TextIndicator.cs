// Stand-in for the customer display (indicator): keeps the lines it was told to show in indicator.txt in its folder.
using System.IO;

namespace QuaneRen.Devices.Indicators
{
	/// <summary>
	/// Индикатор покупателя
	/// </summary>
	public class TextIndicator
	{
		private readonly string file;
		private readonly string[] lines = { "", "" };

		public TextIndicator(string directory)
		{
			file = Path.Combine(directory, "indicator.txt");
		}

		public string[] Lines { get { return lines; } }

		public void Clear()
		{
			lines[0] = lines[1] = "";
			File.WriteAllLines(file, lines);
		}

		/// <summary>
		/// Показать строку в строке line индикатора
		/// </summary>
		public void ShowMessage(string message, int line)
		{
			lines[line] = message;
			File.WriteAllLines(file, lines);
		}
	}
}
