// Stand-in for the QuaneRen device library: an item (a device or an outside system) the cashier can choose from a list.
namespace QuaneRen.Devices
{
	public interface IChoiceItem
	{
		string SystemName { get; }
	}
}
