namespace QuaneRen.MP2003.Globals.SyncConst
{
	/// <summary>
	/// Двоичные свойства справочника (картинки)
	/// </summary>
	public static class BinaryProperty
	{
		public enum PropertyKey
		{
			PackImage,
			ArticlePicture,
		}
	}
}
