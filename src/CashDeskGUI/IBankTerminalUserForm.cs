/*
 * Declares a contract for types that supply a child form through GetForm.
 */
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.Domain.Receipt;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public interface IBankTerminalUserForm
	{
		ChildBaseForm GetForm();
	}
}
