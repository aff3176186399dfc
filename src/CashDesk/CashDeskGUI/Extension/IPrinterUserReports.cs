using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain.Receipt;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain.Registers;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public interface IPrinterUserReports
	{
		ChildBaseForm GetForm();
	}
}
