using System;

namespace QuaneRen.Globals.Units
{
	/// <summary>
	/// Количество: штучное (в штуках) или весовое (в тысячных долях)
	/// </summary>
	[Serializable]
	public class Quantity
	{
		/// <summary>
		/// Тип количества
		/// </summary>
		public enum QuantityTypes
		{
			Unspecified = 0,
			Pieces = 1,
			Integer = Pieces,
			Штучный = Pieces,
			Weight = 2,
			Весовой = Weight,
			Дробно_весовой = 3,
			PackCount = 4,
		}

		/// <summary>
		/// Дробность количества
		/// </summary>
		public enum PartialTypes
		{
			Никакой = 0,
		}

		private readonly long amount;
		private readonly QuantityTypes type;
		private readonly PartialTypes partialType;

		/// <summary>
		/// Количество в штуках
		/// </summary>
		public Quantity(long amount) : this(amount, QuantityTypes.Pieces, PartialTypes.Никакой)
		{
		}

		/// <summary>
		/// Количество count в единицах (штуки или килограммы)
		/// </summary>
		public Quantity(decimal count, QuantityTypes type)
			: this((long)(type == QuantityTypes.Pieces || type == QuantityTypes.PackCount ? count : count * 1000), type, PartialTypes.Никакой)
		{
		}

		public Quantity(long amount, QuantityTypes type, PartialTypes partialType)
		{
			this.amount = amount;
			this.type = type;
			this.partialType = partialType;
		}

		/// <summary>
		/// Количество: в штуках для штучного, в тысячных долях для остальных
		/// </summary>
		public long Amount
		{
			get { return amount; }
		}

		public QuantityTypes Type
		{
			get { return type; }
		}

		public PartialTypes PartialType
		{
			get { return partialType; }
		}

		/// <summary>
		/// Количество в единицах (штуки или килограммы)
		/// </summary>
		public decimal DecimalCount
		{
			get { return IsPieces ? amount : amount / 1000m; }
		}

		private bool IsPieces
		{
			get { return type == QuantityTypes.Pieces || type == QuantityTypes.PackCount; }
		}

		public bool IsEmpty
		{
			get { return amount == 0; }
		}

		/// <summary>
		/// Пустое количество того же типа
		/// </summary>
		public Quantity EmptyQuantity
		{
			get { return new Quantity(0, type, partialType); }
		}

		public static bool operator ==(Quantity a, Quantity b)
		{
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
				return ReferenceEquals(a, b);
			return a.amount == b.amount && a.type == b.type;
		}

		public static bool operator !=(Quantity a, Quantity b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == (obj as Quantity);
		}

		public override int GetHashCode()
		{
			return amount.GetHashCode() ^ type.GetHashCode();
		}

		public override string ToString()
		{
			return IsPieces ? amount.ToString() : DecimalCount.ToString("0.000");
		}
	}
}
