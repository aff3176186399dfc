// Stand-in for the QuaneRen device library: a parameter an outside receipt system asks for before loading a receipt.
using System;

namespace QuaneRen.Devices.ExtReceiptSystem
{
	public class ExtReceiptSystemParameter
	{
		public bool NeedFill { get; set; }
		public Guid ReceiptEnvironmentKey { get; set; }
		public object ReceiptEnvironmentValue { get; set; }
	}
}
