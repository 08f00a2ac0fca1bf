using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security;
using System.Xml ;
using System.Xml.XPath;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Security.Cryptography;
using System.Security.Principal;

namespace ObsaDex.Net.Rest
{
	/// <summary>
	/// The RestCall base class performs REST calls via
	/// either post or get calles, formats and returns
	/// the results.
	/// </summary>
	public class RestCall : IDisposable
	{
		#region Member Variables
		private IRestApiUrlProvider _urlProvider = null;
		private IRestCallListener _restListener = null;
		#endregion

		#region Constructors
		/// <summary>
		/// Contructs an instance of this class.
		/// </summary>
		/// <param name="callType">Type of call to perform: GET or POST</param>
		/// <param name="urlProvider">Provider of the URL for this service.</param>
		/// <param name="restListener">Listener that receives events during the phases of this object.</param>
		public RestCall(RestCallType callType, IRestApiUrlProvider urlProvider, IRestCallListener restListener)
		{
			_callType = callType;
			_urlProvider = urlProvider;
			_restListener = restListener;
		}

		/// <summary>
		/// Contructs an instance of this class.
		/// </summary>
		/// <param name="callType">Type of call to perform: GET or POST</param>
		/// <param name="urlProvider">Provider of the URL for this service.</param>
		public RestCall(RestCallType callType, IRestApiUrlProvider urlProvider)
		{
			_callType = callType;
			_urlProvider = urlProvider;
		}
		#endregion

		#region Exposed Object Properties
		/// <summary>
		/// Gets/Sets the URL data provider.
		/// </summary>
		public IRestApiUrlProvider UrlProvider
		{
			get { return _urlProvider; }
			set { _urlProvider = value; }
		}

		/// <summary>
		/// Gets a reference to the listener.
		/// </summary>
		public IRestCallListener RestListener
		{
			get { return _restListener; }
			set { _restListener = value; }
		}
		#endregion

		private System.IO.Stream _rawStream = null;
		private RestResponseStatus _responseStatus = null;
		private IXPathNavigable _responseDoc = null;
		private RestCallType _callType = RestCallType.Get;

		private Dictionary<string, System.IO.Stream> _streamParameters = new Dictionary<string, System.IO.Stream>();
		private NameValueCollection _parameters = new NameValueCollection();

		#region Exposed Object Properites
		/// <summary>
		/// Gets and Sets the Raw stream for special uses.
		/// </summary>
		public System.IO.Stream RawStream
		{
			get { return _rawStream; }
			set { _rawStream = value; }
		}

		/// <summary>
		/// Gets the status of this REST call.
		/// </summary>
		public RestResponseStatus RestResponseStatus
		{
			get { return _responseStatus; }
		}

        /// <summary>
        /// Returns the XML response for this call - useful for any nested
        /// rest calls.
        /// </summary>
	    public IXPathNavigable ResponseXml
	    {
	        get
	        {
	            // Throws NullReferenceException if no XML reply has been loaded yet, for example
	            // before a call or after a RawStream call.
	            return _responseDoc.CreateNavigator().SelectSingleNode("//rsp");
	        }
	    }

	    /// <summary>
		/// Gets the reponse XML document.
		/// </summary>
		public virtual IXPathNavigable ResponseDoc
		{
			get { return _responseDoc; }
		}
		#endregion

		#region Exposed Object Methods
		/// <summary>
		/// Performs a quick check to see if the
		/// response is okay or not.
		/// </summary>
		/// <returns></returns>
		public bool IsOk()
		{
			bool result = false;

			if (_responseDoc != null)
			{
				// Make sure the rsp status is 'ok'.
				if (GetAttributeValue("rsp", "stat") == "ok")
					result = true;
			}
			return result;
		}

		/// <summary>
		/// Retrieves the value from a rest response element based on the provided key.
		/// </summary>
		/// <param name="key">Element name.</param>
		/// <returns>The element value whose name corresponds to the key.</returns>
		public string GetValue(string key)
		{
			string val = string.Empty;
			if (_responseDoc != null)
			{
				// The key is pasted into an XPath expression as is, so it must be a valid element
				// name. Only the first match in document order is returned; no match gives an
				// empty string.
				XPathNavigator xElem = _responseDoc.CreateNavigator().SelectSingleNode(".//" + key);
				if (xElem != null)
				{
					val = xElem.Value;
				}
			}
			return val;
		}

		/// <summary>
		/// Retrieves the value for an attribute of an element with the specified name.
		/// </summary>
		/// <param name="key">The element name.</param>
		/// <param name="attr">The attribute whose value will be returned.</param>
		/// <returns>The value of the attribute specified.</returns>
		public string GetAttributeValue(string key, string attr)
		{
			string val = string.Empty;
			if (_responseDoc != null)
			{
				XPathNavigator xElem = _responseDoc.CreateNavigator().SelectSingleNode(".//" + key);
				if (xElem != null)
				{
					// A missing attribute gives an empty string, not null.
					val = xElem.GetAttribute(attr, xElem.NamespaceURI);
				}
			}
			return val;
		}

		/// <summary>
		/// Retrieves a list of values from multiple elements which have the specified name.
		/// </summary>
		/// <param name="key">The name of the elements.</param>
		/// <returns>A list of values.</returns>
		public List<string> GetValueList(string key)
		{
			List<string> resultArray = new List<string>();
			if (_responseDoc != null)
			{
				XPathNodeIterator xNIter = _responseDoc.CreateNavigator().Select(".//" + key);
				while (xNIter.MoveNext())
				{
					resultArray.Add(xNIter.Current.Value);
				}
			}
			return resultArray;
		}

		/// <summary>
		/// The method used for the REST call. By default Post or Get.
		/// </summary>
		public RestCallType CallType
		{
			get { return _callType; }
			set { _callType = value; }
		}

		/// <summary>
		/// Holds streaming parameters.
		/// </summary>
		public Dictionary<string, Stream> StreamParameters
		{
			get { return _streamParameters; }
		}

		/// <summary>
		/// Holds the collection of call parameters.
		/// </summary>
		public NameValueCollection Parameters
		{
			get { return _parameters; }
		}

		/// <summary>
		/// Adds a parameter to the call.
		/// </summary>
		/// <param name="name">Parameter name.</param>
		/// <param name="value">Parameter value.</param>
		protected void AddParameter(string name, string value)
		{
			_parameters.Add(name, value);
		}

		/// <summary>
		/// Returns a string array of keys or parameter keys.
		/// </summary>
		/// <returns>A list of keys.</returns>
		protected string[] GetParameterKeys()
		{
			return _parameters.AllKeys;
		}

		/// <summary>
		/// Gets an individual value for a specific key.
		/// </summary>
		/// <param name="key">The key to retrieve the value for.</param>
		/// <returns>A string value containing the value.</returns>
		protected string GetParameterValueAtKey(string key)
		{
			return _parameters[key];
		}

		/// <summary>
		/// Performs the actual call to the REST service.
		/// </summary>
		/// <param name="responseType">RawStream or XPath</param>
		public virtual bool PerformCall(ResponseType responseType)
		{
			bool result = false;

			// Get the true URL for this call from 
			// the URL provider.
			HttpWebRequest httpRequest = null;

			if (_urlProvider == null)
				throw new ArgumentNullException("responseType", "No URL provider was set.");

			Uri serviceUrl = _urlProvider.ProvideUrl();

			// Notify the status listeners we're starting the transfer
			// Do this as the first step of the process.
			if (RestListener != null)
				RestListener.Notify(RestCallEvent.Begin, null);

			string bearerToken = string.Empty;
			// The bearer token is taken out of the parameters so it goes only into the
			// Authorization header, not the query or form body.
			if (!string.IsNullOrEmpty(Parameters.Get("bearerToken")))
			{
				bearerToken = Parameters.Get("bearerToken");
				Parameters.Remove("bearerToken");
			}
			// An authCode longer than 36 characters is used as the bearer token and overrides a
			// bearerToken parameter; a shorter authCode stays an ordinary parameter.
			if (!string.IsNullOrEmpty(Parameters.Get("authCode")) && Parameters.Get("authCode").Length > 36)
			{
				bearerToken = Parameters.Get("authCode");
				Parameters.Remove("authCode");
			}

			try
			{
				if (CallType == RestCallType.Get)
				{
					string callValues = "?";

					foreach (string key in _parameters.AllKeys)
					{
						// Only values are encoded, keys are not; this leaves a trailing "&", and with
						// no parameters the URL ends in a bare "?". For a key with several values, the
						// indexer joins them with commas.
						callValues +=
							key
							+ "=" +
							RestUtil.EncodeUrlDataString(_parameters[key])
							+ "&";
					}

					Uri theCall = new Uri(serviceUrl + callValues);
					// build up web request.
					// do the call.
					httpRequest = WebRequest.Create(theCall) as HttpWebRequest;

					if (serviceUrl.Scheme.ToLower() == "https")
					{
						// The handler is added to a process-wide static on every HTTPS call and never
						// removed, so handlers pile up and affect all requests in the process.
						ServicePointManager.ServerCertificateValidationCallback
							+= new System.Net.Security.RemoteCertificateValidationCallback(( sender, certificate, chain, sslPolicyErrors ) =>
							// Accept only certificates that pass the standard validation.
							sslPolicyErrors == System.Net.Security.SslPolicyErrors.None);
					}

					if (!String.IsNullOrEmpty(bearerToken))
					{
						httpRequest.Headers.Add("Authorization", string.Format("Bearer {0}", bearerToken));
					}
				}
				else
				{
					// Create multi-part HTTP request
					// Generate post string
					string postBoundary = "REST_MIME_" + System.DateTime.Now.ToString("yyyyMMddhhmmss");

					// Add the parameters for the Post inside the envelope
					StringBuilder requestString = new StringBuilder();

					// Add them to the part
					foreach (string key in _parameters.AllKeys)
					{
						// A "fileData" string parameter is skipped, so it cannot collide with the file
						// part built from StreamParameters.
						if (key != "fileData")
						{
							requestString.Append("--" + postBoundary + "\r\n");
							requestString.Append("Content-Disposition: form-data; name=\"" + key + "\"\r\n");
							requestString.Append("\r\n");
							requestString.Append(_parameters[key] + "\r\n");
						}
					}

					// Need to worry about the file chunk
					UTF8Encoding utf8 = new UTF8Encoding();
					byte[] readBuf = new byte[0];
					byte[] trailerBuf = null;
					if (_streamParameters.ContainsKey("fileData") && _streamParameters["fileData"] != null)
					{
						// APPEND
						requestString.Append("--" + postBoundary + "\r\n");
						requestString.Append("Content-Disposition: form-data; name=\"fileData\"; filename=\"fileData\"\r\n");
						requestString.Append("Content-Type: application/octet-stream\r\n");
						requestString.Append("\r\n");

						System.IO.Stream st = _streamParameters["fileData"];
						// dataLength and offset select one chunk of the stream; without dataLength, the
						// rest of the stream from offset (0 when absent) is sent. Both are parsed with
						// Int32.Parse and throw on bad text.
						int offset = _parameters["offset"] != null ? Int32.Parse(_parameters["offset"]) : 0;
						int length = _parameters["dataLength"] != null ? Int32.Parse(_parameters["dataLength"]) : (int)st.Length - offset;
						readBuf = new byte[length];
						st.Seek(offset, SeekOrigin.Begin);
						// Reads until the chunk is full; a stream that ends first throws
						// EndOfStreamException rather than sending a zero-filled tail.
						st.ReadExactly(readBuf, 0, length);

						// With a file part, the CRLF that ends the binary data comes before the
						// closing boundary; without one, the last text part already ends in CRLF.
						trailerBuf = utf8.GetBytes("\r\n--" + postBoundary + "--\r\n");
					}
					else
					{
						trailerBuf = utf8.GetBytes("--" + postBoundary + "--\r\n");
					}

					// Build the body buffer
					byte[] varBuf = utf8.GetBytes(requestString.ToString());
					byte[] bodyBuf = new byte[varBuf.Length + readBuf.Length + trailerBuf.Length];

					System.Buffer.BlockCopy(varBuf, 0, bodyBuf, 0, varBuf.Length);
					System.Buffer.BlockCopy(readBuf, 0, bodyBuf, varBuf.Length, readBuf.Length);
					System.Buffer.BlockCopy(trailerBuf, 0, bodyBuf, varBuf.Length + readBuf.Length, trailerBuf.Length);

					// Create the request
					httpRequest = WebRequest.Create(serviceUrl) as HttpWebRequest;

					if (serviceUrl.Scheme.ToLower() == "https")
					{
						ServicePointManager.ServerCertificateValidationCallback
							+= new System.Net.Security.RemoteCertificateValidationCallback(( sender, certificate, chain, sslPolicyErrors ) =>
							// Accept only certificates that pass the standard validation.
							sslPolicyErrors == System.Net.Security.SslPolicyErrors.None);
					}

					httpRequest.UserAgent = "Mozilla/4.0 FlickrNet API (compatible; MSIE 6.0; Windows NT 5.1)";
					httpRequest.Method = "POST";
					httpRequest.Referer = "http://www.obsadex.example";
					httpRequest.KeepAlive = false;
					// The value is in milliseconds, 10,000,000 ms, which is about 2.8 hours.
					httpRequest.Timeout = 10000000;
					httpRequest.ContentType = "multipart/form-data; boundary=\"" + postBoundary + "\"";
					httpRequest.ContentLength = bodyBuf.Length;

					if (!String.IsNullOrEmpty(bearerToken))
					{
						httpRequest.Headers.Add("Authorization", string.Format("Bearer {0}", bearerToken));
					}

					// Request stream
					using (Stream rs = httpRequest.GetRequestStream())
					{
						// In the next few lines, we are attempting to break up the bodyBuf buffer into much smaller
						// chunks, so that notifications can be properly updated.  The negative side effect of this
						// is a potential dramatic increase in transfer time.  An alternative might be just to have a
						// timer update the notifications.
						int step = Math.Max ( bodyBuf.Length / 100, 51200 );
						int cnt = 0;
						while (cnt < bodyBuf.Length)
						{
							int chunkLength = Math.Min(step, (bodyBuf.Length - cnt));
							rs.Write(bodyBuf, cnt, chunkLength);

							if (RestListener != null)
								RestListener.Notify(RestCallEvent.Data, chunkLength);

							// Adding step rather than chunkLength only overshoots on the last chunk,
							// and that ends the loop.
							cnt += step;
						}
					}
				}

				// Fire off the request.
				HttpWebResponse webResponse = httpRequest.GetResponse () as HttpWebResponse ;

				if (webResponse != null)
				{
					bool isFlatResponse = false;

					// Check to see if the response type was specifically set as a flat response.
					// If it was, use the flat response.  Otherwise, check the header. Default to
					// a normal xml response.
					if (responseType == ResponseType.RawStream)
					{
						string headerValue = webResponse.Headers["ObsaDex-Screencast-Response-Type"];

						// In RawStream mode, a reply with this header set to "Error" is parsed as
						// XML, so server errors still surface as RestCallFailException.
						if (headerValue != null && headerValue == "Error")
							isFlatResponse = true;
					}

					if (responseType == ResponseType.XPath || isFlatResponse)
					{
						// Give us back a response.
						// get the xml response;
						var doc = new XmlDocument();
						// The response, its stream and the reader are closed once the XML is loaded.
						using (webResponse)
						using (XmlTextReader reader = new XmlTextReader(new StreamReader(webResponse.GetResponseStream())))
						{
							doc.Load(reader);
						}
						_responseDoc = doc;

						// Parse the status so we can determine
						// whether the call ended in failure.
						_responseStatus = new RestResponseStatus(_responseDoc);

						if (_responseStatus.Status == ResponseStatus.Fail)
						{
							// This throw runs before the Complete notification; the finally block
							// then sends Error because result is still false.
							throw new RestCallFailException(_responseStatus.Code, _responseStatus.Message);
						}
						else
						{
							// Set okay flag.
							result = true;
						}
					}
					else
					{ // Raw response.
						// The caller owns this stream; it stays open after the call and the
						// response is never closed here.
						RawStream = webResponse.GetResponseStream();
						result = true;
					}
				}

				// Notify that we've completed the call.
				if (RestListener != null)
					RestListener.Notify(RestCallEvent.Complete, null);

			}
			catch (WebException )
			{
				// rethrow it. 
                throw;
			}
			catch (XmlException )
			{
				// The XmlException is not passed on as the inner exception.
				throw new InvalidRestResponseException("Could not load the XML data.");
			}
			finally
			{
				// Whether success or failure, clear the data.
				_parameters.Clear();
				// Parameters, stream parameters and call type are reset after every call,
				// successful or not, so each call must set them again. The streams themselves are
				// not disposed.
				_streamParameters.Clear();
				CallType = RestCallType.Get;
				if (!result && RestListener != null)
					RestListener.Notify(RestCallEvent.Error, null);

			}

			return result;
		}
		#endregion

		#region IDisposable Members
		/// <summary>
		/// Clean up allocated resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Clean up allocated resources.
		/// </summary>
		/// <param name="disposing">True if Dispose() is being called, false otherwise.</param>
		protected virtual void Dispose(bool disposing)
		{
		}
		#endregion
	}
}
