using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace QuaneRen.MP2003.CashDesk.Globals.Forms
{
	/// <summary>
	/// Форма с доступом к таблице текстов интерфейса
	/// </summary>
	public class LocalizableForm : Form
	{
		private static readonly ResourceManager strings = new ResourceManager(
			"QuaneRen.MP2003.CashDesk.Globals.Forms.GuiStrings", Assembly.GetExecutingAssembly());

		/// <summary>
		/// Таблица текстов интерфейса
		/// </summary>
		protected ResourceManager sysMgr = strings;

		/// <summary>
		/// Скрытие модального окна снова разрешает окно-владельца: Mono этого не делает,
		/// если диалог закрыт скрытием (ChildHide)
		/// </summary>
		protected override void SetVisibleCore(bool value)
		{
			if (!value && Modal && Owner != null)
				Owner.Enabled = true;
			base.SetVisibleCore(value);
		}

		/// <summary>
		/// Текст интерфейса по номеру
		/// </summary>
		public string GetString(int id)
		{
			return GetString(id.ToString());
		}

		/// <summary>
		/// Текст интерфейса по имени
		/// </summary>
		public string GetString(string name)
		{
			return strings.GetString(name) ?? name;
		}
	}
}
