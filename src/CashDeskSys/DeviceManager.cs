using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using QuaneRen.Devices;
using QuaneRen.MP2003.CashDesk.Globals;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys
{
	/// <summary>
	/// Менеджер устройств ввода. Клавиатура - основное устройство; сканер и считыватель карт
	/// подключены как клавиатура и узнаются по префиксу из профиля кассы. Введённая строка
	/// передаётся первому из событий устройства, на которое кто-то подписан: с клавиатуры
	/// по символу (PieceOfMessage) и целиком по Enter, с остальных устройств целиком.
	/// </summary>
	public partial class DeviceManager
	{
		#region Event args and delegates
		/// <summary>
		/// Строка, полученная от устройства
		/// </summary>
		public class StringMessageEventArgs : EventArgs
		{
			private readonly string message;
			private readonly bool pieceOfMessage;
			private readonly CashProfile.Device device;
			private readonly object extData;

			public StringMessageEventArgs(string message, bool pieceOfMessage, CashProfile.Device device, object extData)
			{
				this.message = message;
				this.pieceOfMessage = pieceOfMessage;
				this.device = device;
				this.extData = extData;
			}

			public string Message { get { return message; } }
			/// <summary>
			/// true - один введённый символ, false - строка целиком
			/// </summary>
			public bool PieceOfMessage { get { return pieceOfMessage; } }
			public CashProfile.Device Device { get { return device; } }
			public object ExtData { get { return extData; } }
		}

		/// <summary>
		/// Нажатие клавиши, переданное главной форме для обработки быстрых клавиш
		/// </summary>
		public class KeyDownEventArgs : KeyEventArgs
		{
			public KeyDownEventArgs(Keys keyData) : base(keyData)
			{
			}

			public bool FastKeyCommited { get; set; }
		}

		public delegate void KeyDownEventHandler(object sender, KeyDownEventArgs e);
		public delegate void KeyBoardMessageEventHandler(object sender, StringMessageEventArgs e);
		public delegate void ArticleMessageEventHandler(object sender, StringMessageEventArgs e);
		public delegate void DiscountMessageEventHandler(object sender, StringMessageEventArgs e);
		public delegate void SumEnterMessageEventHandler(object sender, StringMessageEventArgs e);
		public delegate void AutorizationMessageEventHandler(object sender, StringMessageEventArgs e);

		public event KeyDownEventHandler KeyDown;
		public event KeyBoardMessageEventHandler KeyBoardMessage;
		public event ArticleMessageEventHandler ArticleMessage;
		public event DiscountMessageEventHandler DiscountMessage;
		public event SumEnterMessageEventHandler SumEnterMessage;
		public event AutorizationMessageEventHandler AutorizationMessage;
		#endregion

		private static DeviceManager uniqueInstance;

		private readonly CashProfile.Device keyboard = new CashProfile.Device(DeviceType.KeyBoard, "", "");
		private readonly StringBuilder buffer = new StringBuilder();
		private CashProfile.Device currentDevice;

		public static DeviceManager GetUniqueInstance()
		{
			if (uniqueInstance == null)
				uniqueInstance = new DeviceManager();
			return uniqueInstance;
		}

		/// <summary>
		/// Последняя нажатая клавиша обработана как быстрая
		/// </summary>
		public bool FastKeyCommited { get; set; }

		/// <summary>
		/// Нажатие клавиши на форме кассы: передаётся главной форме как быстрая клавиша,
		/// если это не ввод сканера или считывателя карт
		/// </summary>
		public void OnFormKeyDown(KeyEventArgs e)
		{
			if (currentDevice != null)
				return;
			KeyDownEventArgs args = new KeyDownEventArgs(e.KeyData);
			if (KeyDown != null)
				KeyDown(this, args);
			if (args.FastKeyCommited || FastKeyCommited)
			{
				FastKeyCommited = true;
				buffer.Length = 0;
				currentDevice = null;
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
		}

		/// <summary>
		/// Введённый символ
		/// </summary>
		public void OnKeyPress(char c)
		{
			if (FastKeyCommited)
				return;
			if (buffer.Length == 0 && currentDevice == null)
			{
				foreach (CashProfile.Device device in CashProfile.GetUniqueInstance().Devices)
				{
					if (device.Prefix.Length > 0 && device.Prefix[0] == c)
					{
						currentDevice = device;
						return;
					}
				}
			}
			CashProfile.Device source = currentDevice ?? keyboard;
			if (c == '\r' || source.Suffix.IndexOf(c) >= 0)
			{
				string message = buffer.ToString();
				buffer.Length = 0;
				currentDevice = null;
				if (message.Length > 0)
					Send(new StringMessageEventArgs(message, false, source, null));
				return;
			}
			switch (c)
			{
				case '\u001b':
					buffer.Length = 0;
					currentDevice = null;
					return;
				case '\b':
					if (buffer.Length > 0)
						buffer.Length--;
					break;
				default:
					if (char.IsControl(c))
						return;
					buffer.Append(c);
					break;
			}
			if (source == keyboard)
				Send(new StringMessageEventArgs(c.ToString(), true, source, null));
		}

		/// <summary>
		/// Передать строку первому из событий устройства, на которое есть подписчики; строку ввода
		/// количества (ScaleMessage) получает и следующее событие: карточка позиции вводит ею количество,
		/// а в ArticleMessage - серийный номер или номер партии
		/// </summary>
		protected virtual void Send(StringMessageEventArgs e)
		{
			foreach (Delegate handler in Receivers(e.Device.DeviceType))
			{
				if (handler != null)
				{
					handler.DynamicInvoke(this, e);
					if (handler != (Delegate)ScaleMessage)
						return;
				}
			}
		}

		private IEnumerable<Delegate> Receivers(DeviceType deviceType)
		{
			switch (deviceType)
			{
				case DeviceType.KeyBoard:
					return new Delegate[] { AutorizationMessage, KeyBoardMessage, SumEnterMessage, ScaleMessage, ArticleMessage, ClientInfoMessage };
				case DeviceType.CardReader:
					return new Delegate[] { DiscountMessage, AutorizationMessage, KeyBoardMessage };
				default:
					return new Delegate[] { ArticleMessage, AutorizationMessage, KeyBoardMessage, ClientInfoMessage };
			}
		}
	}
}
