using System;

namespace QuaneRen.MP2003.Globals.DolphinClient.Methods.Profile.Fields
{
	/// <summary>
	/// Тексты экранов по именам: номер текста в таблице текстов интерфейса (GuiStrings)
	/// </summary>
	public static class DisplayTexts
	{
		private const int First = 3101;

		private static readonly string[] names =
		{
			"DisplayTexts.ArticleName",
			"DisplayTexts.Price",
			"DisplayTexts.Count",
			"DisplayTexts.TotalCost",
			"DisplayTexts.BarCode",
			"DisplayTexts.ArticleCode",
			"DisplayTexts.ReceiptUnit",
			"DisplayTexts.Dicount",
			"DisplayTexts.AvansCount",
			"DisplayTexts.IM",
			"DisplayTexts.MessageStr42",
		};

		/// <summary>
		/// Номер текста с данным именем
		/// </summary>
		public static int Index(string key)
		{
			int index = Array.IndexOf(names, key);
			if (index < 0)
				throw new ArgumentException("Нет текста " + key, "key");
			return First + index;
		}
	}
}
