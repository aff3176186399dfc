/*
 * Appends timestamped exception text to CashDesk.log in the program's startup folder; both public
 * overloads funnel into one private writer.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace QuaneRen.Globals
{
	/// <summary>
	/// Журнал ошибок программы (файл CashDesk.log рядом с программой)
	/// </summary>
	public static class Log
	{
		public static void Write(Exception exception)
		{
			Write(exception, null);
		}

		public static void Write(Exception exception, object info)
		{
			// The info text and ": " are prefixed only when info is non-null, so Write(exception)
			// logs the exception alone.
			Write(string.Format("{0}{1}", info == null ? "" : info + ": ", exception));
		}

		private static void Write(string message)
		{
			// IO and access errors are swallowed so that a failed log write does not throw into
			// the caller.
			try
			{
				File.AppendAllText(Path.Combine(Application.StartupPath, "CashDesk.log"),
					DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss ") + message + Environment.NewLine);
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
		}
	}
}
