// Stand-in for the bank terminal library's answer to an operation (see TextBankTerminal).
namespace QuaneRen.Devices.BankTerminals
{
	/// <summary>
	/// Ответ банковского терминала на операцию
	/// </summary>
	public class TerminalAnswer
	{
		public TerminalAnswer(bool approved, string authCode, string message, string[] slip)
		{
			Approved = approved;
			AuthCode = authCode;
			Message = message;
			Slip = slip;
		}

		/// <summary>
		/// Операция одобрена
		/// </summary>
		public bool Approved { get; private set; }
		/// <summary>
		/// Код авторизации операции
		/// </summary>
		public string AuthCode { get; private set; }
		public string Message { get; private set; }
		/// <summary>
		/// Строки слипа (чека терминала)
		/// </summary>
		public string[] Slip { get; private set; }
	}
}
