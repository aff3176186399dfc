// Stand-in for the QuaneRen device library: a device's warning, shown to the cashier as it is.
using System;

namespace QuaneRen.Devices
{
	public class DeviceWarning : Exception
	{
		public DeviceWarning(string message) : base(message)
		{
		}
	}
}
