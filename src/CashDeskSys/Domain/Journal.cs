using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Журнал кассы (journal.xml рядом с программой): закрытые чеки, внесения и выплаты, отчёты.
	/// Документ - элемент document с атрибутами kind, number, date, cashier, sum (в копейках), z
	/// (номер смены) и вложенными item / payment.
	/// </summary>
	public class Journal
	{
		private readonly string file;
		private readonly XmlDocument document = new XmlDocument();

		public Journal(string file)
		{
			this.file = file;
			if (File.Exists(file))
				document.Load(file);
			else
				document.AppendChild(document.CreateElement("journal"));
		}

		/// <summary>
		/// Новый документ журнала (ещё не записанный)
		/// </summary>
		public XmlElement NewDocument(string kind)
		{
			XmlElement element = document.CreateElement("document");
			element.SetAttribute("kind", kind);
			element.SetAttribute("date", DateTime.Now.ToString("s"));
			return element;
		}

		/// <summary>
		/// Дочерний элемент документа
		/// </summary>
		public XmlElement AddChild(XmlElement parent, string name)
		{
			XmlElement element = document.CreateElement(name);
			parent.AppendChild(element);
			return element;
		}

		/// <summary>
		/// Записать документ в журнал
		/// </summary>
		public void Add(XmlElement element)
		{
			document.DocumentElement.AppendChild(element);
			document.Save(file);
		}

		/// <summary>
		/// Сохранить изменения уже записанных документов
		/// </summary>
		public void Save()
		{
			document.Save(file);
		}

		/// <summary>
		/// Документы журнала данного вида (null - все)
		/// </summary>
		public List<XmlElement> Documents(string kind)
		{
			List<XmlElement> result = new List<XmlElement>();
			foreach (XmlElement element in document.DocumentElement.ChildNodes)
				if (kind == null || element.GetAttribute("kind") == kind)
					result.Add(element);
			return result;
		}
	}
}
