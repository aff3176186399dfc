using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CashDesk.Tests
{
	/// <summary>
	/// Runs the cash desk from its main form and plays a cashier's keys on the screens it shows.
	/// </summary>
	public static class Ui
	{
		/// <summary>
		/// Runs body on an STA thread and rethrows what it threw.
		/// </summary>
		public static void Sta(Action body)
		{
			// WinForms screens need an STA thread. A background thread cannot keep the process
			// alive after a timeout.
			Exception error = null;
			Thread thread = new Thread(() =>
			{
				try { body(); }
				catch (Exception e) { error = e; }
			});
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			// 90 s leaves room for Run's own 40 s deadline to close the screens and report first.
			if (!thread.Join(TimeSpan.FromSeconds(90)))
				throw new TimeoutException("the screens did not finish");
			if (error != null)
				throw new Exception("UI thread failed", error);
		}

		/// <summary>
		/// Keys as the cashier presses them: '\r' Enter, '\u001b' Esc, {F10} and the like for named keys.
		/// </summary>
		public static void Type(string keys)
		{
			// Keys go straight to the device manager, as the forms pass them on, without real
			// input.
			DeviceManager manager = DeviceManager.GetUniqueInstance();
			for (int i = 0; i < keys.Length; i++)
			{
				char c = keys[i];
				Keys key;
				if (c == '{')
				{
					// A {Name} must be a Keys member name; a missing '}' makes Substring throw.
					int end = keys.IndexOf('}', i);
					key = (Keys)Enum.Parse(typeof(Keys), keys.Substring(i + 1, end - i - 1));
					i = end;
					// Named keys send no key press character.
					c = '\0';
				}
				else if (c == '\r') key = Keys.Enter;
				else if (c == '\u001b') key = Keys.Escape;
				else if (c == '\b') key = Keys.Back;
				else if (char.IsDigit(c)) key = Keys.D0 + (c - '0');
				else if (char.IsLetter(c) && c < 128) key = (Keys)char.ToUpperInvariant(c);
				else key = Keys.None;
				KeyEventArgs args = new KeyEventArgs(key);
				manager.FastKeyCommited = false;
				manager.OnFormKeyDown(args);
				// The character goes on only when the key down did not suppress it, as WinForms
				// does.
				if (!args.SuppressKeyPress && c != '\0')
					manager.OnKeyPress(c);
			}
		}

		/// <summary>
		/// Starts the cash desk's main form and plays the steps: each waits for its screen to be
		/// the top visible form and then runs. The program ends after the last step.
		/// </summary>
		public static MainForm Run(params Step[] steps)
		{
			MainForm main = new MainForm();
			Queue<Step> queue = new Queue<Step>(steps);
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			// One deadline for the whole run, not per step.
			DateTime deadline = DateTime.Now.AddSeconds(40);
			string stuck = null;
			timer.Tick += delegate
			{
				// Past the deadline each tick closes one top screen until only the main form is
				// left. Only the first missed step is reported.
				if (queue.Count > 0 && DateTime.Now > deadline)
				{
					// a step not reached in time: the screens are closed from the top, so that the next test starts clean
					Form open = Top();
					stuck = stuck ?? queue.Peek().Screen.Name + ", on " + (open == null ? "no screen" : open.GetType().Name);
					if (open != null && open != main)
						open.Close();
					else
						queue.Clear();
				}
				if (queue.Count == 0)
				{
					timer.Stop();
					main.Close();
					Application.ExitThread();
					return;
				}
				Form top = Top();
				if (top == null || !queue.Peek().Screen.IsInstanceOfType(top) || !queue.Peek().Ready(top))
					return;
				Step step = queue.Dequeue();
				// Run after the tick returns, so a modal screen shown by the step does not block
				// inside the handler.
				main.BeginInvoke((MethodInvoker)(() => step.Action(top)));
			};
			timer.Start();
			// Blocks until ExitThread.
			Application.Run(main);
			timer.Dispose();
			main.Dispose();
			if (stuck != null)
				throw new Exception("not reached: " + stuck);
			return main;
		}

		private static Form Top()
		{
			// OpenForms keeps opening order; owners disabled behind a modal screen are skipped.
			return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Enabled);
		}

		public static Step On<T>(Action<T> action) where T : Form
		{
			return new Step(typeof(T), f => action((T)f));
		}

		public static Step On<T>(string keys) where T : Form
		{
			return new Step(typeof(T), f => Type(keys));
		}

		/// <summary>
		/// A step that also waits for its screen to be ready
		/// </summary>
		public static Step When<T>(Func<T, bool> ready, Action<T> action) where T : Form
		{
			Step step = On(action);
			step.Ready = f => ready((T)f);
			return step;
		}

		public class Step
		{
			public readonly Type Screen;
			public readonly Action<Form> Action;
			public Func<Form, bool> Ready = f => true;

			public Step(Type screen, Action<Form> action)
			{
				Screen = screen;
				Action = action;
			}
		}

		private static Dictionary<string, byte[]> shippedData;

		/// <summary>
		/// A cash desk as shipped: the data files of the repository, no journal, printer, drawer, terminal or order
		/// files, and a restart.
		/// </summary>
		public static void Fresh()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			// The repository's data files are read once per process from the folder beside
			// src/CashDesk.csproj.
			if (shippedData == null)
			{
				string root = dir;
				while (!File.Exists(Path.Combine(root, "src", "CashDesk.csproj")))
					root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
				shippedData = Directory.GetFiles(Path.Combine(root, "data")).ToDictionary(Path.GetFileName, File.ReadAllBytes);
			}
			foreach (KeyValuePair<string, byte[]> file in shippedData)
				File.WriteAllBytes(Path.Combine(dir, "data", file.Key), file.Value);
			// Missing files are no error for File.Delete.
			foreach (string file in Directory.GetFiles(dir, "*.txt").Concat(new[] { "journal.xml", "printer-state.xml", "orders.xml" }))
				File.Delete(Path.Combine(dir, file));
			Restart();
		}

		/// <summary>
		/// The program starts again: new profile, device manager and domain, which read the files anew.
		/// </summary>
		public static void Restart()
		{
			// With the private instance cleared, the next GetUniqueInstance builds a new object
			// that reads the files again.
			foreach (Type type in new[] { typeof(CashProfile), typeof(CashDeskDomainService), typeof(DeviceManager) })
				type.GetField("uniqueInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}

		/// <summary>
		/// Sets a cash profile parameter for this test (the next Fresh reads the profile again).
		/// </summary>
		public static void Param(string name, string value)
		{
			typeof(CashProfile.CashParameters).GetMethod("Add", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(Profile.Parameters, new object[] { name, value });
		}

		public static CashProfile Profile
		{
			get { return CashProfile.GetUniqueInstance(); }
		}

		public static CashDeskDomainService Domain
		{
			get { return CashDeskDomainService.GetUniqueInstance(); }
		}

		/// <summary>
		/// The cashier logs in with her password
		/// </summary>
		public static readonly Step Login = On<CashierLoginForm>("1111\r");

		public static string Text(Form form, string control)
		{
			// Searches nested controls too; a missing name makes [0] throw.
			return form.Controls.Find(control, true)[0].Text;
		}
	}
}
