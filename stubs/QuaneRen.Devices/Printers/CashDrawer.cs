// Stand-in for the cash drawer: records each opening in cashdrawer.txt in its folder.
using System;
using System.IO;

namespace QuaneRen.Devices.Printers
{
	/// <summary>
	/// Денежный ящик
	/// </summary>
	public class CashDrawer
	{
		private readonly string logFile;

		public CashDrawer(string directory)
		{
			logFile = Path.Combine(directory, "cashdrawer.txt");
		}

		public string LogFile { get { return logFile; } }

		public void Open()
		{
			File.AppendAllText(logFile, DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + " открыт" + Environment.NewLine);
		}
	}
}
