namespace QuaneRen.MP2003.Globals.SyncConst
{
	/// <summary>
	/// Строковые свойства справочника
	/// </summary>
	public static class StrProperty
	{
		public enum PropertyKey
		{
			Description,
			ArticleDescription,
		}
	}
}
