/*
 * Looks up texts by number in an embedded resource table. The number's decimal string is the key.
 */
using System.Reflection;
using System.Resources;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys
{
	/// <summary>
	/// Тексты доменного слоя кассы по номеру (CashDeskSysStrings.resx)
	/// </summary>
	public static class CashDeskSysStrings
	{
		private static readonly ResourceManager strings = new ResourceManager(
			"QuaneRen.MP2003.CashDesk.CashDeskSys.CashDeskSysStrings", Assembly.GetExecutingAssembly());

		public static string GetString(int id)
		{
			// A missing entry falls back to the number itself; id 12 with no resource returns
			// "12".
			return strings.GetString(id.ToString()) ?? id.ToString();
		}
	}
}
