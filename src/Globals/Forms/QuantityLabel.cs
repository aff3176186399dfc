using System.Windows.Forms;

using QuaneRen.Globals.Units;

namespace QuaneRen.MP2003.CashDesk.Globals.Forms
{
	/// <summary>
	/// Поле количества: показывает количество и принимает его набор с клавиатуры или устройства.
	/// Штучное количество набирается целым, весовое - с тремя знаками после запятой
	/// </summary>
	public class QuantityLabel : Label
	{
		private Quantity quantityValue;
		private Quantity maxQuantity;
		private Quantity.QuantityTypes type = Quantity.QuantityTypes.Pieces;
		private Quantity.PartialTypes partialType;
		// набираемая строка (null - набор не начат, показывается QuantityValue)
		private string typed;

		/// <summary>
		/// Количество; пустое (null) показывается пустой строкой и читается как пустое количество
		/// прежнего типа. Установка начинает набор заново
		/// </summary>
		public Quantity QuantityValue
		{
			get { return quantityValue ?? new Quantity(0, type, partialType); }
			set
			{
				quantityValue = value;
				if (value != null)
				{
					type = value.Type;
					partialType = value.PartialType;
				}
				typed = null;
				ShowValue();
			}
		}

		/// <summary>
		/// Наибольшее количество, которое можно набрать (null - без ограничения)
		/// </summary>
		public Quantity MaxQuantity
		{
			get { return maxQuantity; }
			set { maxQuantity = value; }
		}

		/// <summary>
		/// Наибольшее число набираемых символов (0 - без ограничения)
		/// </summary>
		public uint MaxLength { get; set; }

		/// <summary>
		/// Набор закончен: количество не набирается или набрано целиком (не кончается запятой)
		/// </summary>
		public bool IsCommitQuantity
		{
			get { return typed == null || !NumberInput.IsIncomplete(typed); }
		}

		/// <summary>
		/// Добавить набранные символы: цифры, ',' или '.' - доли веса, '\b' стирает последний
		/// </summary>
		public void AddString(string text)
		{
			AddString(text, false);
		}

		/// <summary>
		/// Добавить набранные символы
		/// </summary>
		/// <param name="text">символы</param>
		/// <param name="clearText">начать количество заново (строка устройства целиком)</param>
		public void AddString(string text, bool clearText)
		{
			if (clearText)
				typed = "";
			bool pieces = type == Quantity.QuantityTypes.Pieces || type == Quantity.QuantityTypes.PackCount;
			foreach (char c in text ?? "")
			{
				string next = NumberInput.Add(typed ?? "", c, pieces ? 0 : 3);
				if (next == (typed ?? "") && c != '\b')
					continue;
				if (MaxLength > 0 && next.Length > MaxLength)
					continue;
				decimal count = NumberInput.Parse(next);
				Quantity quantity = new Quantity((long)(pieces ? count : count * 1000), type, partialType);
				if (maxQuantity != null && quantity.DecimalCount > maxQuantity.DecimalCount)
					continue;
				typed = next;
				quantityValue = quantity;
			}
			if (typed == "")
				quantityValue = new Quantity(0, type, partialType);
			ShowValue();
		}

		private void ShowValue()
		{
			Text = typed ?? (quantityValue == null ? "" : quantityValue.ToString());
		}
	}
}
