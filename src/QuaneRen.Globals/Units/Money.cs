/*
 * A sum held as a decimal count of kopecks, rounded to whole kopecks on construction. Arithmetic
 * builds new instances, ordering treats a null Money as zero, equality treats null as equal only
 * to null, and ToString divides by 100 to show rubles.
 */
using System;
using System.Globalization;

namespace QuaneRen.Globals.Units
{
	/// <summary>
	/// Денежная сумма в копейках (минимальных единицах валюты)
	/// </summary>
	[Serializable]
	public class Money : IComparable
	{
		private readonly decimal amount;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="amount">сумма в копейках</param>
		public Money(decimal amount)
		{
			// Midpoints go away from zero: 12.5 becomes 13, -12.5 becomes -13.
			this.amount = decimal.Round(amount, 0, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Сумма в копейках
		/// </summary>
		public decimal DecimalAmount
		{
			get { return amount; }
		}

		/// <summary>
		/// Округление значения до шага (0.01, 1, 100 ...)
		/// </summary>
		public static decimal RoundDecimal(decimal value, decimal step)
		{
			if (step <= 0)
				return value;
			// Example: value 1250, step 100 gives 12.5, rounded to 13, result 1300.
			return decimal.Round(value / step, 0, MidpointRounding.AwayFromZero) * step;
		}

		private static decimal Value(Money money)
		{
			// Null counts as zero for arithmetic, ordering and CompareTo.
			return ReferenceEquals(money, null) ? 0 : money.amount;
		}

		public static Money operator +(Money a, Money b) { return new Money(Value(a) + Value(b)); }
		public static Money operator -(Money a, Money b) { return new Money(Value(a) - Value(b)); }
		public static bool operator >(Money a, Money b) { return Value(a) > Value(b); }
		public static bool operator <(Money a, Money b) { return Value(a) < Value(b); }
		public static bool operator >=(Money a, Money b) { return Value(a) >= Value(b); }
		public static bool operator <=(Money a, Money b) { return Value(a) <= Value(b); }
		public static bool operator ==(Money a, Money b)
		{
			// Unlike the ordering operators, null equals only null, so null == new Money(0) is
			// false.
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
				return ReferenceEquals(a, b);
			return a.amount == b.amount;
		}
		public static bool operator !=(Money a, Money b) { return !(a == b); }

		public static Money operator *(Money money, Quantity quantity)
		{
			// Kopecks times the unit count: 150 kopecks times 0.333 kg is 49.95, rounded to 50.
			return new Money(Value(money) * quantity.DecimalCount);
		}

		public static Money operator *(Quantity quantity, Money money)
		{
			return money * quantity;
		}

		public override bool Equals(object obj)
		{
			Money other = obj as Money;
			return !ReferenceEquals(other, null) && other.amount == amount;
		}

		public override int GetHashCode()
		{
			return amount.GetHashCode();
		}

		public int CompareTo(object obj)
		{
			return amount.CompareTo(Value(obj as Money));
		}

		/// <summary>
		/// Сумма в рублях в заданном формате
		/// </summary>
		public string ToString(string format)
		{
			// Example: 1250 kopecks gives 12.5, formatted "0.00" as 12.50 with the current
			// culture's decimal separator.
			return (amount / 100).ToString(format, CultureInfo.CurrentCulture);
		}

		public override string ToString()
		{
			return ToString("0.00");
		}
	}
}
