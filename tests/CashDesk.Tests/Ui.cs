using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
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
			Exception error = null;
			Thread thread = new Thread(() =>
			{
				try { body(); }
				catch (Exception e) { error = e; }
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			if (!thread.Join(TimeSpan.FromSeconds(30)))
				throw new TimeoutException("the screens did not finish");
			if (error != null)
				throw new Exception("UI thread failed", error);
		}

		/// <summary>
		/// Keys as the cashier presses them: '\r' Enter, '\u001b' Esc, {F10} and the like for named keys.
		/// </summary>
		public static void Type(string keys)
		{
			DeviceManager manager = DeviceManager.GetUniqueInstance();
			for (int i = 0; i < keys.Length; i++)
			{
				char c = keys[i];
				Keys key;
				if (c == '{')
				{
					int end = keys.IndexOf('}', i);
					key = (Keys)Enum.Parse(typeof(Keys), keys.Substring(i + 1, end - i - 1));
					i = end;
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
			timer.Tick += delegate
			{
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
				main.BeginInvoke((MethodInvoker)(() => step.Action(top)));
			};
			timer.Start();
			Application.Run(main);
			timer.Dispose();
			main.Dispose();
			if (queue.Count > 0)
				throw new Exception("not reached: " + queue.Peek().Screen.Name);
			return main;
		}

		private static Form Top()
		{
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

		public static CashProfile Profile
		{
			get { return CashProfile.GetUniqueInstance(); }
		}
	}
}
