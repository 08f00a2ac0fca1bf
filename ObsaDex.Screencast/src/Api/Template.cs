/*
 * Fetches templates with a GET call that has no parameters of its own, and turns each
 * "templates/template" element of the response into a TemplateInfo parsed by its FromXml.
 */
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Xml;
using ObsaDex.Screencast.Net.Rest;

namespace ObsaDex.Screencast.Api
{
	public class Template
	{
		public class TemplateInfo
		{

			public int TemplateId
			{
				get;
				private set;
			}

			public string Title
			{
				get;
				private set;
			}

			public int TemplateType
			{
				get;
				private set;
			}

			/// <summary>
			/// All three elements are required; templateId and type are parsed as 64-bit numbers
			/// and then cast to int.
			/// </summary>
			public void FromXml(XmlNode xmlNode)
			{
				TemplateId = (int)MethodCaller.ParseXmlReturnInt64(xmlNode, "templateId");
				Title = MethodCaller.ParseXmlReturnString(xmlNode, "title");
				TemplateType = (int)MethodCaller.ParseXmlReturnInt64(xmlNode, "type");
			}
		}

		public static List<TemplateInfo> GetList(string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();

			XmlNode xmlResult = MethodCaller.PerformGetCallReturnXml(authCode, "Screencast.Template.GetList", parameters);

			List<TemplateInfo> templateList = new List<TemplateInfo>();

			// A response without template elements yields an empty list.
			XmlNodeList xmlTemplateList = xmlResult.SelectNodes("templates/template");
			if (xmlTemplateList != null)
			{
				foreach (XmlNode node in xmlTemplateList)
				{
					TemplateInfo info = new TemplateInfo();
					info.FromXml(node);
					templateList.Add(info);
				}
			}
			return templateList;
		}

	}
}
