using System.Windows.Forms;

using QuaneRen.Globals.Units;

namespace QuaneRen.MP2003.CashDesk.Globals.Forms
{
	/// <summary>
	/// Поле процента: показывает процент и принимает его набор с клавиатуры или устройства
	/// </summary>
	public class PercentLabel : Label
	{
		private Percent percentValue;
		private Percent maxPercentValue;
		// набираемая строка (null - набор не начат, показывается PercentValue)
		private string typed;

		/// <summary>
		/// Процент; пустой (null) показывается пустой строкой и читается как ноль.
		/// Установка начинает набор заново
		/// </summary>
		public Percent PercentValue
		{
			get { return percentValue ?? new Percent(0); }
			set
			{
				percentValue = value;
				typed = null;
				ShowValue();
			}
		}

		/// <summary>
		/// Наибольший процент, который можно набрать (null - без ограничения)
		/// </summary>
		public Percent MaxPercentValue
		{
			get { return maxPercentValue; }
			set { maxPercentValue = value; }
		}

		/// <summary>
		/// Добавить набранные символы: цифры, ',' или '.' - доли процента, '\b' стирает последний.
		/// Первый принятый символ после установки процента начинает новый; процент больше MaxPercentValue не набирается
		/// </summary>
		public void AddString(string text)
		{
			foreach (char c in text ?? "")
			{
				string next = NumberInput.Add(typed ?? "", c, 2);
				if (next == (typed ?? "") && c != '\b')
					continue;
				Percent percent = new Percent((int)(NumberInput.Parse(next) * 100));
				if (maxPercentValue != null && percent.Amount > maxPercentValue.Amount)
					continue;
				typed = next;
				percentValue = percent;
			}
			ShowValue();
		}

		private void ShowValue()
		{
			string text = typed ?? (percentValue == null ? "" : percentValue.ToString());
			Text = text.Length > 0 ? text + " %" : text;
		}
	}
}
