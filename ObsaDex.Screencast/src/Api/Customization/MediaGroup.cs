/*
 * Sends two customization calls for a media group. Each puts the group id, plus a template name
 * for the second call, into the parameters and returns the text of one named element from the
 * reply through MethodCaller.
 */
using System.Collections.Specialized;

using ObsaDex.Screencast.Net.Rest;

namespace ObsaDex.Screencast.Api.Customization
{
    public class MediaGroup
    {
		public static string Clear(string mediaGroupId, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("mediaGroupId", mediaGroupId);
			// The result is the text of the reply's "Clear" element.
			return MethodCaller.PerformGetCallReturnString(
				authCode,
				"Screencast.Customization.MediaGroup.Clear",
				parameters,
				"Clear");
		}

		public static string SetCustomizationGuidFromTemplate(string mediaGroupId, string templateName, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("mediaGroupId", mediaGroupId);
			parameters.Add("templateName", templateName);

			// The result is read from the reply's "templateName" element.
			return MethodCaller.PerformGetCallReturnString(
				authCode,
				"Screencast.Customization.MediaGroup.SetCustomizationGuidFromTemplate",
				parameters,
				"templateName");
		}
    }
}
