using System.Collections.Generic;

namespace QuaneRen.MP2003.Globals.MessageService
{
	/// <summary>
	/// Сообщение кассиру: маска текста и значения для неё
	/// </summary>
	public class MessageInfo
	{
		private readonly string mask;
		private readonly Dictionary<string, string> tags;

		public MessageInfo(string mask, Dictionary<string, string> tags)
		{
			this.mask = mask;
			this.tags = tags;
		}

		/// <summary>
		/// Маска текста (см. TextMaskParser)
		/// </summary>
		public string Mask { get { return mask; } }
		public Dictionary<string, string> Tags { get { return tags; } }
	}
}
