namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Скидка: название скидки, бонусной программы или акции
	/// </summary>
	public partial class DiscValues
	{
		private readonly string discName;
		private readonly string bonusName;
		private readonly string offerName;

		public DiscValues(string discName, string bonusName, string offerName)
		{
			this.discName = discName;
			this.bonusName = bonusName;
			this.offerName = offerName;
		}

		/// <summary>
		/// Название скидки
		/// </summary>
		public string DiscName { get { return discName; } }

		/// <summary>
		/// Название бонусной программы
		/// </summary>
		public string BonusName { get { return bonusName; } }

		/// <summary>
		/// Название акции (предложения) на товар
		/// </summary>
		public string OfferName { get { return offerName; } }
	}
}
