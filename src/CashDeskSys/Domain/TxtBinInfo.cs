namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Справочный текст: причина операции (data/Reasons.xml)
	/// </summary>
	public class TxtBinInfo
	{
		private readonly int id;
		private readonly TxtBinCls cls;
		private readonly int code;
		private readonly string text;

		public TxtBinInfo(int id, TxtBinCls cls, int code, string text)
		{
			this.id = id;
			this.cls = cls;
			this.code = code;
			this.text = text;
		}

		public int Id { get { return id; } }
		public TxtBinCls Cls { get { return cls; } }
		public int Code { get { return code; } }
		public string Text { get { return text; } }
	}
}
