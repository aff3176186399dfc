using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace QuaneRen.MP2003.CashDesk.Globals
{
	public partial class CashProfile
	{
		public partial class CashParameters
		{
			/// <summary>
			/// Размер картинки товара в карточке позиции, точек
			/// </summary>
			public int ArtPictureSize
			{
				get { return Number("ArtPictureSize", 96); }
			}

			/// <summary>
			/// Шаблон кода маркировки СИ (не задан - null)
			/// </summary>
			public Regex SiRegex
			{
				get { return Value("SiRegex") == null ? null : new Regex(Value("SiRegex")); }
			}

			/// <summary>
			/// Шаблон кода маркировки УКЗ (не задан - null)
			/// </summary>
			public Regex UkzRegex
			{
				get { return Value("UkzRegex") == null ? null : new Regex(Value("UkzRegex")); }
			}
		}

		/// <summary>
		/// Подсистемы кассы: устройства по виду подсистемы
		/// </summary>
		public class SubsystemCollection
		{
			private readonly CashProfile profile;

			public SubsystemCollection(CashProfile profile)
			{
				this.profile = profile;
			}

			/// <summary>
			/// Устройства подсистемы (устройства ввода - клавиатура и подключённые как клавиатура)
			/// </summary>
			public List<Device> GetDevices(string subsystem)
			{
				return subsystem == QuaneRen.MP2003.Globals.CashDesk.Const.Subsystems.InputDevices ? profile.Devices : new List<Device>();
			}
		}

		public SubsystemCollection Subsystems
		{
			get { return new SubsystemCollection(this); }
		}
	}
}
