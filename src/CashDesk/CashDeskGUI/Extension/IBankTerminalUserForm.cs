using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Drivers.BankTerminals;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain.Receipt;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain.Registers;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public interface IBankTerminalUserForm
	{
		ChildBaseForm GetForm();
	}
}
