// Stand-in for the QuaneRen device library: the kinds of input devices a cash desk reads.
namespace QuaneRen.Devices
{
	/// <summary>
	/// Тип устройства
	/// </summary>
	public enum DeviceType
	{
		KeyBoard,
		Scanner,
		Scaner = Scanner,
		ScannerKeyboard,
		BarcodeKeyboard,
		CardReader,
		Scales,
		Article,
		VirtualComPort,
	}
}
