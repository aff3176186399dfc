// Stand-in for the QuaneRen device library: a receipt loaded from an outside system.
using System.Collections.Generic;

namespace QuaneRen.Devices.ExtReceiptSystem
{
	public class ExtReceiptInfo
	{
		public List<ExtReceiptItemInfo> Items { get; set; }
	}
}
