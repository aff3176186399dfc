using System;

using QuaneRen.Devices.Indicators;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys
{
	/// <summary>
	/// Устройства вывода для покупателя: индикатор и дисплей принтера
	/// </summary>
	public partial class DeviceManager
	{
		private TextIndicator indicatorManager;

		/// <summary>
		/// Индикатор покупателя (indicator.txt рядом с программой)
		/// </summary>
		public TextIndicator IndicatorManager
		{
			get { return indicatorManager ?? (indicatorManager = new TextIndicator(AppDomain.CurrentDomain.BaseDirectory)); }
		}

		public PrintManager PrintManager
		{
			get { return new PrintManager(); }
		}
	}
}
