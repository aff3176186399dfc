using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using Xunit;

namespace CashDesk.Tests
{
	public class FoundationTests
	{
		public FoundationTests()
		{
			// xUnit makes a new instance for each test, so every test starts from a fresh UI
			// state.
			Ui.Fresh();
		}

		private static string Text(MessageForm form)
		{
			// The message text is in the form's first control.
			return form.Controls[0].Text;
		}

		[Fact]
		public void WrongPasswordIsRefusedAndRightOneLogsIn()
		{
			string refused = null;
			Ui.Sta(() => Ui.Run(
				Ui.On<CashierLoginForm>("0000\r"),
				Ui.On<MessageForm>(f => { refused = Text(f); Ui.Type("\r"); }),
				Ui.On<CashierLoginForm>(f => Assert.Null(Ui.Profile.Cashier)),
				Ui.On<CashierLoginForm>("1111\r"),
				Ui.On<MainForm>(f => { })));
			Assert.Equal("Неверный пароль кассира", refused);
			Assert.Equal("Иванова Анна", Ui.Profile.Cashier.Name);
		}

		[Fact]
		public void FastKeysGoToTheTopScreenFirst()
		{
			bool menuClosed = false;
			Ui.Sta(() => Ui.Run(
				Ui.On<CashierLoginForm>("1111\r"),
				Ui.On<MainForm>("{F10}"),
				// the menu's own F10 closes it instead of the main form opening it again
				Ui.On<ExtendedMenuForm>("{F10}"),
				Ui.On<MainForm>(f => { menuClosed = f.ChildForm == null; Ui.Type("{F10}"); }),
				// keypad digits are the menu's digit keys: 4 is the administration menu
				Ui.On<ExtendedMenuForm>("{NumPad4}"),
				Ui.On<RisePermissionsForm>("\u001b"),
				Ui.On<ExtendedMenuForm>("\u001b")));
			Assert.True(menuClosed);
		}

		[Fact]
		public void MissingRightAsksForASupervisorCard()
		{
			string refused = null;
			Ui.Sta(() => Ui.Run(
				Ui.On<CashierLoginForm>("1111\r"),
				Ui.On<MainForm>("{F10}"),
				Ui.On<ExtendedMenuForm>("4"),
				// a card without the right is refused, the supervisor's card grants it
				Ui.On<RisePermissionsForm>(";1111?"),
				Ui.On<MessageForm>(f => { refused = Text(f); Ui.Type("\r"); }),
				Ui.On<RisePermissionsForm>(";9999?"),
				Ui.On<AdministrationForm>("\u001b"),
				Ui.On<ExtendedMenuForm>("\u001b")));
			Assert.Equal("Нет права на это действие", refused);
		}

		[Fact]
		public void KeyboardButtonStartsTheProfilesKeyboardProgram()
		{
			// the profile names the on-screen keyboard's command line; touch leaves a trace of its start
			string trace = Path.Combine(Path.GetTempPath(), "cashdesk-keyboard-" + Guid.NewGuid().ToString("N"));
			// The keyboard's command line comes from the profile parameter, so the test can make
			// it touch a trace file.
			Ui.Param("VirtualKeyboard", "touch " + trace);
			Ui.Sta(() => Ui.Run(
				// the ⌨ button as clicked (a FlatButton takes no focus, so PerformClick does nothing)
				Ui.On<CashierLoginForm>(f => typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(f.Controls.Find("virtualKeyboard", true)[0], new object[] { EventArgs.Empty })),
				Ui.When<CashierLoginForm>(f => File.Exists(trace), f => Ui.Type("1111\r")),
				Ui.On<MainForm>(f => { })));
			// The trace file is named by a new Guid, so it is removed here and leaves nothing in
			// the temp folder.
			File.Delete(trace);
		}
	}
}
