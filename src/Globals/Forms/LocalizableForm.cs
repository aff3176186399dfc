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
		/// Скрытие окна возвращает окну-владельцу доступность (модальное окно) и фокус ввода:
		/// Mono не делает ни того, ни другого, если окно закрыто скрытием (ChildHide)
		/// </summary>
		protected override void SetVisibleCore(bool value)
		{
			Form owner = Owner;
			if (!value && Modal && owner != null)
				owner.Enabled = true;
			base.SetVisibleCore(value);
			if (!value && owner != null && owner.Visible)
				owner.Focus();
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
