using System;
using System.Globalization;

namespace QuaneRen.Globals.Units
{
	/// <summary>
	/// Процент в сотых долях процента (1050 - 10,5%)
	/// </summary>
	[Serializable]
	public class Percent
	{
		private readonly int amount;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="amount">процент в сотых долях</param>
		public Percent(int amount)
		{
			this.amount = amount;
		}

		/// <summary>
		/// Процент в сотых долях
		/// </summary>
		public int Amount
		{
			get { return amount; }
		}

		public override string ToString()
		{
			return (amount / 100m).ToString("0.##", CultureInfo.CurrentCulture);
		}
	}
}
