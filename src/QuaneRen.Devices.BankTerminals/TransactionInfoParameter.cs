namespace QuaneRen.Devices.BankTerminals
{
	/// <summary>
	/// Дополнительный параметр операции банковского терминала, который вводит кассир
	/// </summary>
	public class TransactionInfoParameter
	{
		private readonly string description;
		private readonly bool needFill;
		private readonly bool isPassword;

		public TransactionInfoParameter(string description, bool needFill, bool isPassword)
		{
			this.description = description;
			this.needFill = needFill;
			this.isPassword = isPassword;
		}

		public string Description { get { return description; } }
		/// <summary>
		/// Параметр вводит кассир
		/// </summary>
		public bool NeedFill { get { return needFill; } }
		/// <summary>
		/// Значение вводится скрыто
		/// </summary>
		public bool IsPassword { get { return isPassword; } }
		public string Value { get; set; }
	}
}
