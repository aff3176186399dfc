// Stand-in for the QuaneRen device library: an item of a receipt loaded from an outside system.
namespace QuaneRen.Devices.ExtReceiptSystem
{
	public class ExtReceiptItemInfo
	{
		public int? PackId { get; set; }
		public string Barcode { get; set; }
		public decimal? Qty { get; set; }
	}
}
