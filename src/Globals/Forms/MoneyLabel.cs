using System.Windows.Forms;

using QuaneRen.Globals.Units;

namespace QuaneRen.MP2003.CashDesk.Globals.Forms
{
	/// <summary>
	/// Поле суммы денег: показывает сумму и принимает её набор с клавиатуры или устройства
	/// </summary>
	public class MoneyLabel : Label
	{
		private const string CurrencyName = "руб.";

		private Money moneyValue;
		private Money maxMoneyValue;
		private bool showCurrencyName = true;
		// набираемая строка (null - набор не начат, показывается MoneyValue)
		private string typed;

		/// <summary>
		/// Сумма; пустая (null) показывается пустой строкой и читается как ноль.
		/// Установка суммы начинает набор заново
		/// </summary>
		public Money MoneyValue
		{
			get { return moneyValue ?? new Money(0); }
			set
			{
				moneyValue = value;
				typed = null;
				ShowValue();
			}
		}

		/// <summary>
		/// Наибольшая сумма, которую можно набрать (null - без ограничения)
		/// </summary>
		public Money MaxMoneyValue
		{
			get { return maxMoneyValue; }
			set { maxMoneyValue = value; }
		}

		/// <summary>
		/// Показывать название валюты после суммы
		/// </summary>
		public bool ShowCurrencyName
		{
			get { return showCurrencyName; }
			set
			{
				showCurrencyName = value;
				ShowValue();
			}
		}

		/// <summary>
		/// Добавить набранные символы: цифры, ',' или '.' - копейки, '\b' стирает последний.
		/// Первый принятый символ после установки суммы начинает новую сумму; сумма больше MaxMoneyValue не набирается
		/// </summary>
		public void AddString(string text)
		{
			foreach (char c in text ?? "")
			{
				string next = NumberInput.Add(typed ?? "", c, 2);
				if (next == (typed ?? "") && c != '\b')
					continue;
				Money money = new Money(NumberInput.Parse(next) * 100);
				if (maxMoneyValue != null && money > maxMoneyValue)
					continue;
				typed = next;
				moneyValue = money;
			}
			ShowValue();
		}

		private void ShowValue()
		{
			string text = typed ?? (moneyValue == null ? "" : moneyValue.ToString());
			if (text.Length > 0 && showCurrencyName)
				text += " " + CurrencyName;
			Text = text;
		}
	}
}
