using System;
using System.Xml;
using System.Xml.XPath;

namespace ObsaDex.Net.Rest
{
	#region ResponseStatus enumeration

	/// <summary>
	/// Status enumeration for Rest Response
	/// </summary>
	public enum ResponseStatus
	{
		/// <summary>
		/// OK = 0
		/// </summary>
		Ok = 0,

		/// <summary>
		/// FAIL = 1
		/// </summary>
		Fail = 1
	}
	#endregion

	/// <summary>
	/// The RestResponseStatus class parses the Rest
	/// ResponseStatus Xml data and breaks the elements
	/// and attributes down into separate members for
	/// manipulation and display the user.
	/// </summary>
	public class RestResponseStatus
	{
		private string _message;
		/// <summary>
		/// Defaults to Fail with code -1, so a status made with the parameterless constructor reads
		/// as a failure.
		/// </summary>
		private ResponseStatus _status = ResponseStatus.Fail;
		private int _code = -1;

		/// <summary>
		/// Contructs an instance of this REST response.
		/// </summary>
		public RestResponseStatus() { }

		/// <summary>
		/// Constructs an instance of this response.
		/// </summary>
		/// <param name="status">The status: Ok or Fail.</param>
		/// <param name="code">The code.</param>
		/// <param name="message">A message.</param>
		public RestResponseStatus (ResponseStatus status, int code, string message)
		{
			_status = status;
			_code = code;
			_message = message;
		}

		/// <summary>
		/// Constructs an instance of this response.
		/// </summary>
		/// <param name="xPathNav">An XML response containing the status.</param>
		public RestResponseStatus (IXPathNavigable xPathNav)
		{
			// Unlike the other constructors, this one throws InvalidRestResponseException when the
			// XML has no rsp element, or when a failure reply lacks err.
			FromXml (xPathNav);
		}

		/// <summary>
		/// Creates a status from an XML response.
		/// </summary>
		/// <param name="xPathNav">The XML response containing the status.</param>
		private void FromXml (IXPathNavigable xPathNav)
		{
			try
			{
				// Retrieve the response part of the XML.
				XPathNavigator xPathNavigator = xPathNav.CreateNavigator().SelectSingleNode ("//rsp" );
				// Get the stat attribute.
				string statAttr = xPathNavigator.GetAttribute( "stat", xPathNavigator.NamespaceURI );
				// Case-insensitive. Any stat other than "ok", including a missing attribute, which
				// reads as an empty string, counts as Fail.
				if ( string.Compare( statAttr, "ok", true ) == 0 )
				{
					_status = ResponseStatus.Ok;
				}
				else
				{
					_status = ResponseStatus.Fail;
					xPathNavigator = xPathNav.CreateNavigator().SelectSingleNode ("//rsp" + "/err"  );
					string codeAttr = xPathNavigator.GetAttribute( "code", xPathNavigator.NamespaceURI );
					// A missing code attribute gives an empty string, and Convert.ToInt32 then
					// throws FormatException, which is not caught and escapes unwrapped.
					_code = Convert.ToInt32( codeAttr );
					_message = xPathNavigator.GetAttribute( "msg", xPathNavigator.NamespaceURI );
				}
			}
			catch (NullReferenceException)
			{
				// A missing rsp or err element makes SelectSingleNode return null, which shows up
				// here as a NullReferenceException.
				throw new InvalidRestResponseException("Invalid REST response data.");
			}
			catch (XmlException)
			{
				throw new InvalidRestResponseException( "Invalid REST response data." );
			}
		}

		/// <summary>
		/// Returns the Response Status value (ok or fail).
		/// </summary>
		public ResponseStatus Status
		{
			get { return _status; }
		}

		/// <summary>
		/// Returns the REST error code.
		/// </summary>
		public int Code
		{
			get { return _code; }
		}

		/// <summary>
		/// Returns the status message.
		/// </summary>
		public string Message
		{
			get { return _message; }
		}
	}
}
