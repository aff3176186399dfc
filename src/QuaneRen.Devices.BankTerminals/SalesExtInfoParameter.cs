/*
 * One extra sale detail the cashier enters: key, description, data type and choice list are fixed
 * at construction; only Value changes later.
 */
namespace QuaneRen.Devices.BankTerminals
{
	/// <summary>
	/// Дополнительное сведение о продаже, которое вводит кассир
	/// </summary>
	public class SalesExtInfoParameter
	{
		private readonly SalesExtKeys id;
		private readonly string description;
		private readonly SalesExtParameterDataType dataType;
		private readonly string[] values;

		public SalesExtInfoParameter(SalesExtKeys id, string description, SalesExtParameterDataType dataType, string[] values)
		{
			this.id = id;
			this.description = description;
			this.dataType = dataType;
			// The caller's array is stored as is, so later changes to it show through Values.
			this.values = values;
		}

		public SalesExtKeys Id { get { return id; } }
		public string Description { get { return description; } }
		public SalesExtParameterDataType DataType { get { return dataType; } }
		/// <summary>
		/// Значения для выбора (для списка)
		/// </summary>
		public string[] Values { get { return values; } }
		/// <summary>
		/// Untyped so it can hold any DataType's answer; null until set.
		/// </summary>
		public object Value { get; set; }
	}
}
