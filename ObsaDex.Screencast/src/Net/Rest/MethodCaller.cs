/*
 * Performs the REST calls behind the API classes and parses values out of their XML responses.
 * Each public call helper goes through PerformCallReturnXml or PerformCallReturnStream, which
 * create and dispose one RestCall per request using the shared ApiUrl and RestCallListener
 * settings, fill it via PrepareRestCall and run it via PerformCall. PerformCall picks
 * unauthenticated mode for a null or empty authCode and turns known transport and response
 * exceptions into a ScreencastException naming the API method. The ParseXml helpers read one value
 * at an XPath below a node; the required forms throw XmlValueNotFoundException and the optional
 * forms substitute a default.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Net;
using System.Security;
using System.Xml;
using System.Xml.XPath;

using ObsaDex.Net.Rest;
using ObsaDex.Screencast.Api;

namespace ObsaDex.Screencast.Net.Rest
{
    internal static class MethodCaller
    {
        #region Public Methods (6)

        /// <summary>
        /// The value at returnTag is parsed as a 64-bit number and cast to int.
        /// </summary>
        public static int PerformGetCallReturnInt(
            string authCode, string methodName, NameValueCollection parameters, string returnTag)
        {
            // call method, get xml
            XmlNode xNode = PerformCallReturnXml(RestCallType.Get, authCode, methodName, parameters, null);

            // return value based on value type
            return (int)ParseXmlReturnInt64(xNode, returnTag);
        }

        public static string PerformGetCallReturnString(
            string authCode, string methodName, NameValueCollection parameters, string returnTag)
        {
            // call method, get xml
            XmlNode xNode = PerformCallReturnXml(RestCallType.Get, authCode, methodName, parameters, null);

            // return value based on value type
            return ParseXmlReturnString(xNode, returnTag);
        }

        public static XmlNode PerformGetCallReturnXml(string authCode, string methodName, NameValueCollection parameters)
        {
            // call method, get xml
            return PerformCallReturnXml(RestCallType.Get, authCode, methodName, parameters, null);
        }

        public static Stream PerformGetCallReturnStream(string authCode, string methodName, NameValueCollection parameters)
        {
            return PerformCallReturnStream(RestCallType.Get, authCode, methodName, parameters, null);
        }

        /// <summary>
        /// Returns true whenever the call completes without throwing. The response content is not
        /// inspected, and failures arrive as exceptions.
        /// </summary>
        public static bool PerformGetCallReturnBoolean(
            string authCode, string methodName, NameValueCollection parameters)
        {
            PerformCallReturnXml(RestCallType.Get, authCode, methodName, parameters, null);
            return true;
        }

        /// <summary>
        /// Sends a POST with string parameters and named streams, then reads returnTag from the
        /// response as an int.
        /// </summary>
        public static int PerformPostCallReturnInt(
            string authCode, string methodName, NameValueCollection stringParameters,
            Dictionary<string, Stream> binaryParameters, string returnTag)
        {
            // call method, get xml
            XmlNode xNode = PerformCallReturnXml(
                RestCallType.Post, authCode, methodName, stringParameters, binaryParameters);

            // return value based on value type
            return (int)ParseXmlReturnInt64(xNode, returnTag);
        }
        #endregion

        #region Private Methods (5)

        /// <summary>
        /// Returns null if PerformCall reports false. Otherwise it returns the XmlNode behind the
        /// response navigator, which the IHasXmlNode cast requires the navigator to expose.
        /// </summary>
        private static XmlNode PerformCallReturnXml(
            RestCallType callType, string authCode, string methodName, NameValueCollection stringParameters, Dictionary<string, Stream> binaryParameters)
        {
            XmlNode xNode = null;
            // The using block disposes the RestCall once the node is taken, so one call object
            // serves exactly one request.
            using (RestCall call = new RestCall(callType, ApiUrl.UrlProvider, RestCallListener.Listener))
            {
                // perform the rest call with parameters
                if (PerformCall(call, ResponseType.XPath, authCode, methodName, stringParameters, binaryParameters))
                {
                    xNode = ((IHasXmlNode)call.ResponseXml.CreateNavigator()).GetNode();
                }
            }

            return xNode;
        }

        /// <summary>
        /// Returns the call's RawStream, or null if PerformCall reports false.
        /// </summary>
        private static Stream PerformCallReturnStream(
            RestCallType callType, string authCode, string methodName, NameValueCollection stringParameters, Dictionary<string, Stream> binaryParameters)
        {
            Stream stream = null;
            using (RestCall call = new RestCall(callType, ApiUrl.UrlProvider, RestCallListener.Listener))
            {
                // perform the rest call with parameters
                if (PerformCall(call, ResponseType.RawStream, authCode, methodName, stringParameters, binaryParameters))
                {
                    stream = call.RawStream;
                }
            }

            return stream;
        }

        /// <summary>
        /// Assumes caller will dispose restCall.
        /// </summary>
        private static bool PerformCall(
            RestCall restCall, ResponseType responseType, string authCode, string methodName, NameValueCollection stringParameters, Dictionary<string, Stream> binaryParameters)
        {
            // Parameters and the authorization code are set before the call type is chosen and the
            // request runs.
            PrepareRestCall(restCall, authCode, methodName, stringParameters, binaryParameters);

            AuthenticationType authType = AuthenticationType.Authenticated;

            // A null or empty authCode selects AuthenticationType.None, which is how the helpers
            // that pass null make unauthenticated calls.
            if (string.IsNullOrEmpty(authCode))
            {
                authType = AuthenticationType.None;
            }

            // if we don't have an authcode and need to authenticate, fail
            // right now
            if (authType == AuthenticationType.Authenticated &&
                (string.IsNullOrEmpty(authCode)))
            {
                const string message = "No authentication code was supplied when calling: \"{0}\"";

                throw new
                    ScreencastException(
                    string.Format(message, methodName),
                    new AuthenticationCodeRequiredException(methodName));
            }

            bool callSuccess = false;
            // Only the five exception types below are wrapped. Each becomes a ScreencastException
            // whose message names methodName and whose inner exception is the original; any other
            // exception passes through unchanged.
            try
            {
                callSuccess = restCall.PerformCall(authType, responseType);
            }
            catch (WebException wEx)
            {
                const string message = "A transport method error occurred when calling: \"{0}\"";

                throw new
                    ScreencastException(
                    string.Format(message, methodName),
                    wEx);
            }
            catch (IOException ioEx)
            {
                // Connection errors are the only case given an explicit error code,
                // LocalErrorOffset.
                const string message = "A connection error occurred when calling: \"{0}\"";

                throw new
                    ScreencastException(
                    string.Format(message, methodName),
                    ScreencastException.ErrorCode.LocalErrorOffset,
                    ioEx);
            }
            catch (InvalidRestResponseException invalidRespEx)
            {
                const string message = "Invalid XML data was returned when calling: \"{0}\"";

                throw new
                    ScreencastException(
                    string.Format(message, methodName),
                    invalidRespEx);
            }
            catch (XmlValueNotFoundException xmlValEx)
            {
                const string message = "An expected return value was not found when calling: \"{0}\"";

                throw new ScreencastException(
                    string.Format(message, methodName),
                    xmlValEx);
            }
            catch (RestCallFailException restCallFEx)
            {
                const string message = "The API returned an error when calling: \"{0}\"";

                throw new
                    ScreencastException(
                    string.Format(message, methodName),
                    restCallFEx);
            }

            // The result comes straight from RestCall.PerformCall.
            return callSuccess;
        }

        /// <summary>
        /// Makes an unauthenticated GET call and loads part of the response into a DataSet.
        /// XmlException, InvalidOperationException, SecurityException and RestCallFailException are
        /// rewrapped as a ScreencastException with the method name.
        /// </summary>
        public static DataSet PerformGetCallReturnDataSet(
            string methodName, NameValueCollection stringParameters)
        {
            DataSet dataSet = new DataSet();
            try
            {
                // call method, get xml
                XmlNode xNode = PerformCallReturnXml(RestCallType.Get, null, methodName, stringParameters, null);

                // read out the data set '<set><security msg="" /><tablename><column></column></tablename></set>
                // jump below node level 
                XPathNavigator xnav = xNode.CreateNavigator();
                // The navigator goes to the document root, then to its first child node and then
                // to that node's first child. If either move fails, the DataSet is returned empty.
                xnav.MoveToRoot();
                if (xnav.MoveToFirstChild() && xnav.MoveToFirstChild())
                {
                    // ReadSubtree limits the reader to the current node and its descendants, which
                    // DataSet.ReadXml then loads into tables.
                    XmlReader tableReader = xnav.ReadSubtree();
                    dataSet.ReadXml(tableReader);
                }
            }
            catch (XmlException xmlEx)
            {
                const string message = "There was an error reading the resulting XML: \"{0}\"";

                throw new ScreencastException(string.Format(message, methodName), xmlEx);
            }
            catch (System.InvalidOperationException invalidOpEx)
            {
                const string message = "There was an error reading the resulting XML: \"{0}\"";

                throw new ScreencastException(string.Format(message, methodName), invalidOpEx);
            }
            catch (SecurityException securityEx)
            {
                const string message = "There was an error reading the resulting XML: \"{0}\"";

                throw new ScreencastException(string.Format(message, methodName), securityEx);
            }
            catch (RestCallFailException restCallFEx)
            {
                const string message = "The API returned an error when calling: \"{0}\"";

                throw new ScreencastException(string.Format(message, methodName), restCallFEx);
            }

            return dataSet;
        }

        /// <summary>
        /// Copies everything the request needs into the RestCall: the method name under "method",
        /// then the string parameters and named streams, then the authorization code, which may be
        /// null.
        /// </summary>
        private static void PrepareRestCall(RestCall restCall, string authCode, string methodName, NameValueCollection stringParameters, Dictionary<string, Stream> binaryParameters)
        {
            // always add the method name to the parameters requested
            restCall.Parameters.Add("method", methodName);

            // add parameters if we have any
            if (stringParameters != null && stringParameters.Count > 0)
            {
                // NameValueCollection.Add(collection) copies every key and its values. A key
                // already present, such as a caller-supplied "method", gets the new value appended
                // rather than replaced.
                restCall.Parameters.Add(stringParameters);
            }

            if (binaryParameters != null)
            {
                foreach (KeyValuePair<string, Stream> pair in binaryParameters)
                {
                    restCall.StreamParameters.Add(pair.Key, pair.Value);
                }
            }

            restCall.AuthorizationCode = authCode;
        }

        #endregion

        #region XML Parsing
        /// <summary>
        /// Selects the first node matching xPath relative to xmlNode. A missing node and empty text
        /// both throw XmlValueNotFoundException, so an empty string is never returned. For example,
        /// "uploadInfo/mediaId" returns the text of the mediaId element inside uploadInfo.
        /// </summary>
        public static string ParseXmlReturnString(XmlNode xmlNode, string xPath)
        {
            // parse out desired value
            // just using a BCL method keyed to an XPath location
            XmlNode node = xmlNode.SelectSingleNode(xPath);

            if (node == null || (node.InnerText == null) || (node.InnerText == string.Empty))
            {
                throw new XmlValueNotFoundException(xPath);
            }

            // return the result
            return node.InnerText;
        }

        /// <summary>
        /// Returns an empty string for a missing or empty value; other errors, such as an invalid
        /// XPath expression, still propagate.
        /// </summary>
        public static string ParseXmlReturnOptionalString(XmlNode xmlNode, string xPath)
        {
            string returnValue = string.Empty;
            try
            {

                returnValue = ParseXmlReturnString(xmlNode, xPath);
            }
            catch (XmlValueNotFoundException)
            {
                returnValue = string.Empty;
            }

            return returnValue;
        }

        /// <summary>
        /// System.Uri needs an absolute URI here, so a relative string such as "a/b" throws
        /// UriFormatException.
        /// </summary>
        public static System.Uri ParseXmlReturnUri(XmlNode xmlNode, string xPath)
        {
            string uriStr = ParseXmlReturnString(xmlNode, xPath);
            return new System.Uri(uriStr);
        }

        /// <summary>
        /// Returns null both when the value is missing and when it is not a valid absolute URI.
        /// </summary>
        public static System.Uri ParseXmlReturnOptionalUri(XmlNode xmlNode, string xPath)
        {
            try
            {
                return ParseXmlReturnUri(xmlNode, xPath);
            }
            catch (System.UriFormatException)
            {
                return null;
            }
            catch (XmlValueNotFoundException)
            {
                return null;
            }
        }

        /// <summary>
        /// Convert.ToInt64 accepts an optional sign and surrounding whitespace, so " -42 " gives
        /// -42. It throws FormatException for non-numeric text and OverflowException outside the
        /// long range.
        /// </summary>
        public static long ParseXmlReturnInt64(XmlNode xmlNode, string xPath)
        {
            string retStr = ParseXmlReturnString(xmlNode, xPath);

            return System.Convert.ToInt64(retStr);
        }

        /// <summary>
        /// A missing value yields long.MinValue rather than 0, so callers can tell absence from a
        /// real zero; non-numeric text still throws.
        /// </summary>
        public static long ParseXmlReturnOptionalInt64(XmlNode xmlNode, string xPath)
        {
            long retValue = 0;
            try
            {
                retValue = ParseXmlReturnInt64(xmlNode, xPath);
            }
            catch (XmlValueNotFoundException)
            {
                retValue = long.MinValue;
            }

            return retValue;
        }

        /// <summary>
        /// Convert.ToBoolean accepts "true" or "false" in any case with surrounding whitespace;
        /// other text, including "1", throws FormatException.
        /// </summary>
        public static bool ParseXmlReturnBoolean(XmlNode xmlNode, string xPath)
        {
            string retStr = ParseXmlReturnString(xmlNode, xPath);

            return System.Convert.ToBoolean(retStr);
        }

        /// <summary>
        /// Only a missing or empty value yields false; text that is present but not a boolean still
        /// throws.
        /// </summary>
        public static bool ParseXmlReturnOptionalBoolean(XmlNode xmlNode, string xPath)
        {
            bool retValue = false;
            try
            {
                retValue = ParseXmlReturnBoolean(xmlNode, xPath);
            }
            catch (XmlValueNotFoundException)
            {
                retValue = false;
            }

            return retValue;
        }
        #endregion
    }
}
