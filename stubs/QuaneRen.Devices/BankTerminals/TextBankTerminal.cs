// Stand-in for a bank card terminal: pays, refunds, cancels and pays out cash against the amount given,
// answers with an authorization number of its own and a slip, and keeps its operations (with the values
// the cashier entered for it) in bankterminal-<id>.txt in its folder; "сверка итогов" totals them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace QuaneRen.Devices.BankTerminals
{
	/// <summary>
	/// Банковский терминал, записывающий операции в текстовый файл
	/// </summary>
	public class TextBankTerminal
	{
		private readonly string logFile;
		private readonly int id;
		private readonly string bankName;

		public TextBankTerminal(string directory, int id, string bankName)
		{
			this.id = id;
			this.bankName = bankName;
			logFile = Path.Combine(directory, "bankterminal-" + id + ".txt");
		}

		/// <summary>
		/// Файл операций терминала
		/// </summary>
		public string LogFile { get { return logFile; } }

		/// <summary>
		/// Оплата картой (сумма в копейках)
		/// </summary>
		public TerminalAnswer Purchase(decimal amount, IDictionary<string, string> parameters)
		{
			return Operation("Оплата", amount, parameters, "");
		}

		/// <summary>
		/// Возврат на карту
		/// </summary>
		public TerminalAnswer Refund(decimal amount, IDictionary<string, string> parameters)
		{
			return Operation("Возврат", amount, parameters, "");
		}

		/// <summary>
		/// Выдача наличных с карты
		/// </summary>
		public TerminalAnswer CashOut(decimal amount)
		{
			return Operation("Выдача наличных", amount, null, "");
		}

		/// <summary>
		/// Отмена операции по её коду авторизации и сумме
		/// </summary>
		public TerminalAnswer Cancel(decimal amount, string authCode)
		{
			foreach (string[] line in Lines())
			{
				if (line[4] == authCode && line[2] == "Отмена")
					return Declined("Операция " + authCode + " уже отменена");
			}
			foreach (string[] line in Lines())
			{
				if (line[3] == authCode && line[2] != "Отмена")
				{
					if (decimal.Parse(line[1], CultureInfo.InvariantCulture) != amount)
						return Declined("Сумма отмены не равна сумме операции " + authCode);
					return Operation("Отмена", amount, null, authCode);
				}
			}
			return Declined("Операция " + authCode + " не найдена");
		}

		/// <summary>
		/// Сверка итогов: операции после прошлой сверки
		/// </summary>
		public TerminalAnswer EndOfDay()
		{
			Dictionary<string, decimal> sums = new Dictionary<string, decimal>();
			Dictionary<string, int> counts = new Dictionary<string, int>();
			foreach (string[] line in Lines())
			{
				if (line[2] == "Сверка итогов")
				{
					sums.Clear();
					counts.Clear();
					continue;
				}
				decimal sum;
				sums.TryGetValue(line[2], out sum);
				sums[line[2]] = sum + decimal.Parse(line[1], CultureInfo.InvariantCulture);
				int count;
				counts.TryGetValue(line[2], out count);
				counts[line[2]] = count + 1;
			}
			List<string> slip = new List<string>();
			foreach (KeyValuePair<string, decimal> sum in sums)
				slip.Add(string.Format("{0}: {1} шт. на {2}", sum.Key, counts[sum.Key], Rubles(sum.Value)));
			if (slip.Count == 0)
				slip.Add("Операций нет");
			TerminalAnswer answer = Operation("Сверка итогов", 0, null, "");
			slip.InsertRange(0, answer.Slip);
			return new TerminalAnswer(true, answer.AuthCode, answer.Message, slip.ToArray());
		}

		private TerminalAnswer Operation(string name, decimal amount, IDictionary<string, string> parameters, string reference)
		{
			string authCode = (id * 100000 + Lines().Count + 1).ToString("000000");
			StringBuilder line = new StringBuilder();
			line.Append(DateTime.Now.ToString("s")).Append(';').Append(amount.ToString(CultureInfo.InvariantCulture))
				.Append(';').Append(name).Append(';').Append(authCode).Append(';').Append(reference);
			List<string> slip = new List<string>();
			slip.Add(bankName + ", терминал " + id);
			slip.Add(name + (reference == "" ? "" : " операции " + reference));
			if (amount != 0)
				slip.Add("Сумма: " + Rubles(amount));
			if (parameters != null)
			{
				foreach (KeyValuePair<string, string> parameter in parameters)
					line.Append(';').Append(parameter.Key).Append('=').Append(parameter.Value);
			}
			slip.Add("Код авторизации: " + authCode);
			slip.Add("ОДОБРЕНО");
			File.AppendAllText(logFile, line + Environment.NewLine, Encoding.UTF8);
			return new TerminalAnswer(true, authCode, "Одобрено", slip.ToArray());
		}

		private static TerminalAnswer Declined(string message)
		{
			return new TerminalAnswer(false, "", message, new string[0]);
		}

		private List<string[]> Lines()
		{
			List<string[]> lines = new List<string[]>();
			if (File.Exists(logFile))
				foreach (string line in File.ReadAllLines(logFile, Encoding.UTF8))
					lines.Add(line.Split(';'));
			return lines;
		}

		private static string Rubles(decimal kopecks)
		{
			return (kopecks / 100).ToString("0.00", CultureInfo.InvariantCulture);
		}
	}
}
