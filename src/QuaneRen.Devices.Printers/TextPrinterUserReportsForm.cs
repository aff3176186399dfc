// Stand-in for the fiscal printer driver's own user-report form (IPrinterUserReports). It lives in src, not in
// stubs/, because it is a cash desk screen: it derives from ChildBaseForm and implements IPrinterUserReports, both
// in src, which stubs/ cannot reference. It shows the text printer's numbers and counters; the print key prints them.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.Devices.Printers
{
	/// <summary>
	/// Отчёт пользователя фискального принтера: номера документов и счётчики принтера
	/// </summary>
	public class TextPrinterUserReportsForm : ChildBaseForm, IPrinterUserReports
	{
		private readonly TextFiscalPrinter printer = CashDeskDomainService.GetUniqueInstance().Printer;
		private readonly List<string> lines = new List<string>();
		private readonly Label reportLabel = new Label();
		private readonly FlatButton printButton = new FlatButton();
		private readonly FlatButton exitButton = new FlatButton();

		public TextPrinterUserReportsForm()
		{
			lines.Add("Последний документ N " + printer.DocumentNumber);
			lines.Add("Последний Z-отчёт N " + printer.ZReportNumber);
			foreach (KeyValuePair<string, decimal> counter in printer.Counters)
				lines.Add(counter.Key.PadRight(28) + new Money(counter.Value).ToString().PadLeft(12));
			captionLabel.Text = "Отчёт пользователя принтера";
			reportLabel.Dock = DockStyle.Fill;
			reportLabel.Font = new Font(FontFamily.GenericMonospace, 12F);
			reportLabel.Text = string.Join("\n", lines);
			Controls.Add(reportLabel);
			reportLabel.BringToFront();
			exitButton.Dock = DockStyle.Right;
			printButton.Dock = DockStyle.Right;
			infoPanel.Controls.Add(exitButton);
			infoPanel.Controls.Add(printButton);
			printButton.Click += delegate { Print(); };
			exitButton.Click += delegate { Exit(); };
			ChildShowed += delegate
			{
				InitFastButton(printButton, FastKeys.Print, false, true, true, true);
				InitFastButton(exitButton, FastKeys.Esc, false, true, true, true);
				RegisterFastKeys();
			};
			FastKeyPressed += TextPrinterUserReportsForm_FastKeyPressed;
		}

		public ChildBaseForm GetForm()
		{
			return this;
		}

		private void Print()
		{
			printer.Print("ОТЧЁТ ПОЛЬЗОВАТЕЛЯ", lines);
			Exit();
		}

		private void Exit()
		{
			ChildHide();
			Close();
		}

		private void TextPrinterUserReportsForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
			CashProfile profile = CashProfile.GetUniqueInstance();
			if (e.Key == profile.CashFastKeys[FastKeys.Print].Key)
				Print();
			else if (e.Key == profile.CashFastKeys[FastKeys.Esc].Key)
				Exit();
			else
				return;
			e.IsCommit = true;
		}
	}
}
