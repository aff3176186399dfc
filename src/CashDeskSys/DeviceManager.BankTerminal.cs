using System;
using System.Collections.Generic;
using System.Xml;

using QuaneRen.Devices.BankTerminals;
using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.Globals;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys
{
	/// <summary>
	/// Банковские терминалы кассы (data/BankTerminals.xml) и сведения о клиенте,
	/// считанные устройством ввода
	/// </summary>
	public partial class DeviceManager
	{
		public delegate void ClientInfoMessageEventHandler(object sender, StringMessageEventArgs e);

		/// <summary>
		/// Сведения о клиенте (документ), введённые или считанные устройством
		/// </summary>
		public event ClientInfoMessageEventHandler ClientInfoMessage;

		/// <summary>
		/// Банковский терминал кассы
		/// </summary>
		public class BankTerminal
		{
			private readonly XmlElement data;
			private readonly MPBankTerminalManager manager;

			public BankTerminal(XmlElement data)
			{
				this.data = data;
				manager = new MPBankTerminalManager(this);
			}

			public int Id { get { return int.Parse(data.GetAttribute("id")); } }
			public string BankName { get { return data.GetAttribute("bank"); } }

			/// <summary>
			/// Терминал не связан с кассой: кассир вводит код авторизации с чека терминала
			/// </summary>
			public bool IsOffline { get { return data.GetAttribute("offline") == "true"; } }

			/// <summary>
			/// Дополнительные параметры операции (новые для каждой операции)
			/// </summary>
			public TransactionInfoParameter[] GetTransactionParameters()
			{
				List<TransactionInfoParameter> parameters = new List<TransactionInfoParameter>();
				foreach (XmlElement param in data.SelectNodes("param"))
					parameters.Add(new TransactionInfoParameter(param.GetAttribute("description"), true, param.GetAttribute("password") == "true"));
				return parameters.ToArray();
			}

			public MPBankTerminalManager Manager { get { return manager; } }
		}

		/// <summary>
		/// Операции банковского терминала
		/// </summary>
		public class MPBankTerminalManager
		{
			private readonly BankTerminal terminal;
			private readonly TextBankTerminal device;
			private IBankTerminalUserForm userForm;

			public MPBankTerminalManager(BankTerminal terminal)
			{
				this.terminal = terminal;
				device = new TextBankTerminal(AppDomain.CurrentDomain.BaseDirectory, terminal.Id, terminal.BankName);
			}

			public BankTerminal Terminal { get { return terminal; } }

			/// <summary>
			/// Операция терминала на сумму с введёнными параметрами
			/// </summary>
			public TerminalAnswer Execute(TransactionType type, Money sum, TransactionInfoParameter[] parameters)
			{
				Dictionary<string, string> values = new Dictionary<string, string>();
				if (parameters != null)
					foreach (TransactionInfoParameter parameter in parameters)
						values[parameter.Description] = parameter.Value;
				return type == TransactionType.Refund ? device.Refund(sum.DecimalAmount, values) : device.Purchase(sum.DecimalAmount, values);
			}

			/// <summary>
			/// Отмена операции по коду авторизации
			/// </summary>
			public TerminalAnswer Cancel(Money sum, string authCode)
			{
				return device.Cancel(sum.DecimalAmount, authCode);
			}

			/// <summary>
			/// Выдача наличных с карты клиента
			/// </summary>
			public TerminalAnswer CashOut(Money sum)
			{
				return device.CashOut(sum.DecimalAmount);
			}

			/// <summary>
			/// Сверка итогов
			/// </summary>
			public TerminalAnswer EndOfDay()
			{
				return device.EndOfDay();
			}

			/// <summary>
			/// Собственная форма терминала
			/// </summary>
			public IBankTerminalUserForm UserForm
			{
				get { return userForm ?? (userForm = new BankTerminalUserForm(this)); }
			}
		}

		private BankTerminal[] bankTerminals;

		/// <summary>
		/// Банковские терминалы кассы
		/// </summary>
		public BankTerminal[] BankTerminals
		{
			get
			{
				if (bankTerminals == null)
				{
					List<BankTerminal> terminals = new List<BankTerminal>();
					foreach (XmlElement terminal in CashProfile.GetUniqueInstance().LoadData("BankTerminals.xml").SelectNodes("terminal"))
						terminals.Add(new BankTerminal(terminal));
					bankTerminals = terminals.ToArray();
				}
				return bankTerminals;
			}
		}
	}
}
