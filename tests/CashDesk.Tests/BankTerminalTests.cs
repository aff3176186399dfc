using System;
using System.IO;
using System.Linq;
using System.Xml;

using QuaneRen.Devices.BankTerminals;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using Xunit;

namespace CashDesk.Tests
{
	public class BankTerminalTests
	{
		/// <summary>
		/// Что дописано в файл рядом с программой после действия
		/// </summary>
		public static string Printed(string file, Action action)
		{
			string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
			long before = File.Exists(path) ? new FileInfo(path).Length : 0;
			action();
			byte[] all = File.ReadAllBytes(path);
			return System.Text.Encoding.UTF8.GetString(all, (int)before, all.Length - (int)before);
		}

		public static XmlElement LastDocument()
		{
			return CashDeskDomainService.GetUniqueInstance().Journal.Documents(null).Last();
		}

		[Fact]
		public void ClientWithdrawalIsPaidOutThroughTheTerminalRecordedAndPrinted()
		{
			string terminal = null;
			string printed = Printed("printer.txt", () => terminal = Printed("bankterminal-1.txt", () => Ui.Sta(() => Ui.Run(
				Ui.On<CashierLoginForm>("1111\r"),
				Ui.On<MainForm>("{F6}"),
				Ui.On<ChoiceBankTerminalModalForm>("\r"),
				// an empty amount is refused: the screen stays
				Ui.On<ClientWithdrawForm>("\r"),
				Ui.On<ClientWithdrawForm>("1500{Down}\r"),
				Ui.On<MainForm>(f => { })))));
			XmlElement document = LastDocument();
			Assert.Equal("Withdraw", document.GetAttribute("kind"));
			Assert.Equal("150000", document.GetAttribute("sum"));
			Assert.Equal("Возврат остатка депозита", document.GetAttribute("reason"));
			Assert.Contains(";150000;Выдача наличных;" + document.GetAttribute("auth"), terminal);
			Assert.Contains("ВЫДАЧА НАЛИЧНЫХ", printed);
			Assert.Contains("Выдано наличными                 1500.00", printed);
		}

		[Fact]
		public void TerminalUserFormFromTheExtendedMenuPrintsTheTotals()
		{
			string printed = Printed("printer.txt", () => Ui.Sta(() => Ui.Run(
				Ui.On<CashierLoginForm>("1111\r"),
				Ui.On<MainForm>("{F10}"),
				Ui.On<ExtendedMenuForm>("5"),
				Ui.On<ChoiceBankTerminalModalForm>("{Down}\r"),
				Ui.On<BankTerminalUserForm>("\r"),
				Ui.On<BankTerminalUserForm>("\u001b"),
				Ui.On<ExtendedMenuForm>("\u001b"))));
			Assert.Contains("Альфа-Банк, терминал 2", printed);
			Assert.Contains("Сверка итогов", printed);
		}
	}
}
