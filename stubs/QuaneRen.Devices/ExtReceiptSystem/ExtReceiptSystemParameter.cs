// Stand-in for the QuaneRen device library: a parameter an outside receipt system asks for before loading a receipt.
using System;

namespace QuaneRen.Devices.ExtReceiptSystem
{
	public class ExtReceiptSystemParameter
	{
		public bool NeedFill { get; set; }
		public Guid ReceiptEnvironmentKey { get; set; }
		public object ReceiptEnvironmentValue { get; set; }
		/// <summary>
		/// Название параметра для кассира
		/// </summary>
		public string Description { get; set; }
		/// <summary>
		/// Значение скрывается при вводе
		/// </summary>
		public bool IsPassword { get; set; }
		/// <summary>
		/// Введённое значение
		/// </summary>
		public string Value { get; set; }
	}
}
