namespace QuaneRen.MP2003.CashDesk.CashDeskSys
{
	public partial class DeviceManager
	{
		public delegate void ScaleMessageEventHandler(object sender, StringMessageEventArgs e);

		/// <summary>
		/// Количество (вес) с весов или с клавиатуры
		/// </summary>
		public event ScaleMessageEventHandler ScaleMessage;
	}
}
