/*
 * An immutable reason text from the reference list. Its id, class, number and text are set once in
 * the constructor and only read afterwards; RefundReceipt writes Text into the journal.
 */
namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Справочный текст с кодом (причина операции)
	/// </summary>
	public class TxtBinInfo
	{
		private readonly int id;
		private readonly TxtBinCls cls;
		private readonly int number;
		private readonly string text;

		public TxtBinInfo(int id, TxtBinCls cls, int number, string text)
		{
			this.id = id;
			this.cls = cls;
			this.number = number;
			this.text = text;
		}

		public int Id { get { return id; } }
		public TxtBinCls Cls { get { return cls; } }
		public int Number { get { return number; } }
		public string Text { get { return text; } }
	}
}
