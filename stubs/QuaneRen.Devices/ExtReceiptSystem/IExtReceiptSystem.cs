// Stand-in for the QuaneRen device library: an outside system the sale screen can load a receipt from
// (the stand-in FileExtReceiptSystem reads its receipts from data/ExtReceiptSystems.xml).
using System;
using System.Collections.Generic;
using System.Drawing;

namespace QuaneRen.Devices.ExtReceiptSystem
{
	public interface IExtReceiptSystem : IChoiceItem
	{
		Guid SystemGuid { get; }
		Image Image { get; }
		List<ExtReceiptSystemParameter> GetLoadParametrs();
		void CheckParametrs(List<ExtReceiptSystemParameter> parameters);
		ExtReceiptInfo LoadReceipt(List<ExtReceiptSystemParameter> parameters);
	}
}
