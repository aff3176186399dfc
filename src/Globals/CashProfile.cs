/*
 * Loads the cash desk profile into one shared instance created on first request. The constructor
 * reads ids, parameters, colors, fast keys and input devices from CashProfile.xml, then cashiers
 * from Cashiers.xml, both in the data folder beside the executable. The properties then hand out
 * the filled collections. Lookups answer absent entries with fallbacks instead of throwing:
 * Color.Empty, null, a default number or a placeholder fast key. A missing id, an unknown enum
 * name or a bad color throws from the constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using QuaneRen.Devices;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.Globals
{
	/// <summary>
	/// Профиль кассы: параметры, цвета, быстрые клавиши, устройства ввода и кассиры.
	/// Читается из файлов каталога data рядом с программой.
	/// </summary>
	public partial class CashProfile
	{
		#region FastKey
		/// <summary>
		/// Быстрая клавиша
		/// </summary>
		public class FastKey
		{
			private readonly FastKeys fastKeyValue;
			private readonly Keys key;
			private readonly string shortDescription;
			private readonly string description;

			public FastKey(FastKeys fastKeyValue, Keys key, string shortDescription, string description)
			{
				this.fastKeyValue = fastKeyValue;
				this.key = key;
				this.shortDescription = shortDescription;
				this.description = description;
			}

			public FastKeys FastKeyValue { get { return fastKeyValue; } }
			public Keys Key { get { return key; } }
			public string ShortDescription { get { return shortDescription; } }
			public string Description { get { return description; } }
		}

		/// <summary>
		/// Быстрые клавиши кассы и список действующих сейчас
		/// </summary>
		public class FastKeyCollection
		{
			/// <summary>
			/// Keyed by the fast key value, so each FastKeys value has at most one entry.
			/// </summary>
			private readonly Dictionary<FastKeys, FastKey> keys = new Dictionary<FastKeys, FastKey>();
			private readonly List<FastKeys> currentKeys = new List<FastKeys>();

			internal void Add(FastKey key)
			{
				// A name repeated in the profile file keeps its last definition.
				keys[key.FastKeyValue] = key;
			}

			public FastKey this[FastKeys fastKey]
			{
				get
				{
					FastKey key;
					// An unconfigured fast key is not an error. A placeholder is created with
					// Keys.None, empty short text and the enum name as description. It is stored,
					// so this getter grows the dictionary and later reads return the same object.
					if (!keys.TryGetValue(fastKey, out key))
					{
						key = new FastKey(fastKey, Keys.None, "", fastKey.ToString());
						keys.Add(fastKey, key);
					}
					return key;
				}
			}

			/// <summary>
			/// The list keeps duplicates, so a key added twice needs two removals. List.Remove
			/// drops only the first match and does nothing when the key is absent.
			/// </summary>
			public void AddCurrentFastKey(FastKeys fastKey)
			{
				currentKeys.Add(fastKey);
			}

			public void RemoveCurrentFastKey(FastKeys fastKey)
			{
				currentKeys.Remove(fastKey);
			}
		}
		#endregion

		#region Colors and parameters
		/// <summary>
		/// Пользовательские цвета; не заданный цвет - Color.Empty (цвет по умолчанию)
		/// </summary>
		public class UserColorCollection
		{
			private readonly Dictionary<UserColors, Color> colors = new Dictionary<UserColors, Color>();

			internal void Add(UserColors name, Color color)
			{
				colors[name] = color;
			}

			public Color this[UserColors name]
			{
				get
				{
					Color color;
					// Color.Empty lets callers tell a color that is not configured from any real
					// color, black included.
					return colors.TryGetValue(name, out color) ? color : Color.Empty;
				}
			}
		}

		/// <summary>
		/// Параметры кассы
		/// </summary>
		public partial class CashParameters
		{
			private readonly Dictionary<string, string> values = new Dictionary<string, string>();

			internal void Add(string name, string value)
			{
				values[name] = value;
			}

			private string Value(string name)
			{
				string value;
				// Null only when the name never appeared. A param element without a value
				// attribute stores an empty string.
				return values.TryGetValue(name, out value) ? value : null;
			}

			private int Number(string name, int defaultValue)
			{
				int value;
				// int.TryParse fails on null and on text like "abc", so a missing value and an
				// unparsable one both give the default. For example, an absent "SlotCount" yields
				// 1.
				return int.TryParse(Value(name), out value) ? value : defaultValue;
			}

			/// <summary>
			/// Признак (не заданный - false)
			/// </summary>
			public bool this[CashPvg parameter]
			{
				// The match is ordinal and case-insensitive: "TRUE" or "True" counts as set. "1",
				// "yes", empty and absent all give false.
				get { return string.Equals(Value(parameter.ToString()), "true", StringComparison.OrdinalIgnoreCase); }
			}

			/// <summary>
			/// Числовой параметр (не заданный - null)
			/// </summary>
			public int? GetNumberParameter(CashPvg parameter)
			{
				int value;
				// Unlike Number, there is no default here. Missing or non-numeric text gives null,
				// leaving the fallback to the caller.
				return int.TryParse(Value(parameter.ToString()), out value) ? value : (int?)null;
			}

			public int RightIndentForTouchScreen
			{
				get { return Number("RightIndentForTouchScreen", 20); }
			}

			/// <summary>
			/// Число чеков продажи, открытых одновременно
			/// </summary>
			public int SlotCount
			{
				get { return Number("SlotCount", 1); }
			}

			public int ExtButtonWidthForTouchScreen
			{
				get { return Number("ExtButtonWidthForTouchScreen", 20); }
			}
		}
		#endregion

		#region Devices and cashiers
		/// <summary>
		/// Устройство ввода. Сканер и считыватель карт подключены как клавиатура:
		/// их ввод начинается с префикса и заканчивается Enter.
		/// </summary>
		public class Device
		{
			private readonly DeviceType deviceType;
			private readonly string prefix;
			private readonly string suffix;

			public Device(DeviceType deviceType, string prefix, string suffix)
			{
				this.deviceType = deviceType;
				// A null prefix or suffix becomes an empty string, so Prefix and Suffix never
				// return null.
				this.prefix = prefix ?? "";
				this.suffix = suffix ?? "";
			}

			public DeviceType DeviceType { get { return deviceType; } }
			public string Prefix { get { return prefix; } }
			public string Suffix { get { return suffix; } }
		}

		/// <summary>
		/// Кассир
		/// </summary>
		public class CashierInfo
		{
			private readonly int cashierId;
			private readonly string name;
			private readonly string password;
			private readonly List<CashierPermissions> permissions;

			public CashierInfo(int cashierId, string name, string password, List<CashierPermissions> permissions)
			{
				this.cashierId = cashierId;
				this.name = name;
				this.password = password;
				// The list is stored as given, not copied, so HasPermission sees later changes the
				// caller makes to it.
				this.permissions = permissions;
			}

			public int CashierId { get { return cashierId; } }
			public string Name { get { return name; } }
			public string Password { get { return password; } }

			public bool HasPermission(CashierPermissions permission)
			{
				return permissions.Contains(permission);
			}
		}
		#endregion

		private static CashProfile uniqueInstance;

		private readonly CashParameters parameters = new CashParameters();
		private readonly UserColorCollection colors = new UserColorCollection();
		private readonly FastKeyCollection cashFastKeys = new FastKeyCollection();
		private readonly List<Device> devices = new List<Device>();
		private readonly List<CashierInfo> cashiers = new List<CashierInfo>();
		private readonly string dataDirectory;
		private int cashDeskId;
		private int sareaId;
		private int currencyId;

		/// <summary>
		/// Профиль кассы (при первом обращении читается из каталога data)
		/// </summary>
		public static CashProfile GetUniqueInstance()
		{
			// Later calls reuse the first instance. Fields filled by the constructor keep their
			// values; only members that call LoadData again see file edits. If the constructor
			// throws, the field stays null and the next call reads the files again.
			if (uniqueInstance == null)
				uniqueInstance = new CashProfile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
			return uniqueInstance;
		}

		private CashProfile(string dataDirectory)
		{
			// Must be assigned first, because LoadData combines this directory with the file name.
			this.dataDirectory = dataDirectory;
			XmlElement root = LoadData("CashProfile.xml");
			// GetAttribute returns an empty string for a missing attribute, and int.Parse then
			// throws FormatException. All three ids are therefore required.
			cashDeskId = int.Parse(root.GetAttribute("cashDeskId"));
			sareaId = int.Parse(root.GetAttribute("sareaId"));
			currencyId = int.Parse(root.GetAttribute("currencyId"));
			foreach (XmlElement param in root.SelectNodes("parameters/param"))
				parameters.Add(param.GetAttribute("name"), param.GetAttribute("value"));
			// Enum.Parse is case-sensitive and throws ArgumentException for a name outside
			// UserColors. The value goes through ColorTranslator.FromHtml, so "#FF0000" and "Red"
			// both work.
			foreach (XmlElement color in root.SelectNodes("colors/color"))
				colors.Add((UserColors)Enum.Parse(typeof(UserColors), color.GetAttribute("name")),
					ColorTranslator.FromHtml(color.GetAttribute("value")));
			// The key attribute holds a Keys name. Because Keys is a flags enum, "Control, F5"
			// parses to a combined value.
			foreach (XmlElement key in root.SelectNodes("fastKeys/key"))
				cashFastKeys.Add(new FastKey((FastKeys)Enum.Parse(typeof(FastKeys), key.GetAttribute("name")),
					(Keys)Enum.Parse(typeof(Keys), key.GetAttribute("key")), key.GetAttribute("short"), key.GetAttribute("text")));
			foreach (XmlElement device in root.SelectNodes("devices/device"))
				devices.Add(new Device((DeviceType)Enum.Parse(typeof(DeviceType), device.GetAttribute("type")),
					device.GetAttribute("prefix"), device.GetAttribute("suffix")));
			foreach (XmlElement cashier in LoadData("Cashiers.xml").SelectNodes("cashier"))
			{
				List<CashierPermissions> permissions = new List<CashierPermissions>();
				// Permissions are space-separated names. RemoveEmptyEntries skips repeated spaces,
				// so "A  B" gives two entries and an empty attribute gives an empty list.
				foreach (string permission in cashier.GetAttribute("permissions").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
					permissions.Add((CashierPermissions)Enum.Parse(typeof(CashierPermissions), permission));
				cashiers.Add(new CashierInfo(int.Parse(cashier.GetAttribute("id")), cashier.GetAttribute("name"),
					cashier.GetAttribute("password"), permissions));
			}
		}

		/// <summary>
		/// Корневой элемент файла данных из каталога data
		/// </summary>
		public XmlElement LoadData(string fileName)
		{
			// Each call reads and parses the file from disk again, with no caching. A missing file
			// or malformed XML throws from Load.
			XmlDocument document = new XmlDocument();
			document.Load(Path.Combine(dataDirectory, fileName));
			return document.DocumentElement;
		}

		/// <summary>
		/// Каталог файлов данных кассы
		/// </summary>
		public string DataDirectory { get { return dataDirectory; } }

		public CashParameters Parameters { get { return parameters; } }
		public UserColorCollection Colors { get { return colors; } }
		public FastKeyCollection CashFastKeys { get { return cashFastKeys; } }
		/// <summary>
		/// The live list is returned, not a copy. Subsystems passes this same list to
		/// CashSubsystems.
		/// </summary>
		public List<Device> Devices { get { return devices; } }
		public List<CashierInfo> Cashiers { get { return cashiers; } }

		/// <summary>
		/// Кассир, работающий на кассе (null - никто не вошёл)
		/// </summary>
		public CashierInfo Cashier { get; set; }

		public int CashDeskId { get { return cashDeskId; } }
		public int SareaId { get { return sareaId; } }
		public int CurrencyId { get { return currencyId; } }
	}
}
