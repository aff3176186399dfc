// Stand-in for the online article service (the server that sells tickets, top-ups and the like): instead of
// asking the server it reads each online article's parameters from data/OnlineArticles.xml (given as the root element).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace QuaneRen.MP2003.CashDesk.Globals.OnlineArticleServices
{
	/// <summary>
	/// Сервис онлайн-товаров
	/// </summary>
	public class OnlineArticleService
	{
		private readonly XmlElement data;

		public OnlineArticleService(XmlElement data)
		{
			this.data = data;
		}

		/// <summary>
		/// Параметры продажи онлайн-товара с кодом articleCode
		/// </summary>
		public OnlineArticleTransactionParameter[] GetTransactionParameters(string articleCode)
		{
			List<OnlineArticleTransactionParameter> parameters = new List<OnlineArticleTransactionParameter>();
			foreach (XmlElement param in data.SelectNodes("article[@code='" + articleCode + "']/param"))
			{
				ParameterDataType type = (ParameterDataType)Enum.Parse(typeof(ParameterDataType), param.GetAttribute("type"));
				string value = param.GetAttribute("value");
				parameters.Add(new OnlineArticleTransactionParameter
				{
					Description = param.GetAttribute("description"),
					DataType = type,
					Value = type == ParameterDataType.Number ? (object)decimal.Parse(value, CultureInfo.InvariantCulture) : value,
					Values = param.GetAttribute("values").Split('|'),
					NeedFill = type != ParameterDataType.LabelField,
					IsSelected = param.GetAttribute("selected") == "true",
					IndicatorOut = param.GetAttribute("indicator") == "true",
				});
			}
			return parameters.ToArray();
		}
	}
}
