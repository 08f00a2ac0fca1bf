using System;
using System.Runtime.Serialization;

namespace ObsaDex.Net.Rest
{
	/// <summary>
	/// The REST response was not a valid XML document, or it was 
	/// missing key data.
	/// </summary>
	[Serializable()]
	public class InvalidRestResponseException : Exception
	{
		string _message;

		/// <summary>
		/// A message to describe the exception.
		/// </summary>
		public override string Message
		{
			get	{ return _message; }
		}
	
		/// <summary>
		/// Constructs a new instance of this exception.
		/// </summary>
		public InvalidRestResponseException() : base() { }

		/// <summary>
		/// Constructs a new instance of this exception.
		/// </summary>
		/// <param name="message">Describes the reason for the exception.</param>
		public InvalidRestResponseException(string message) : base(message) { _message = message; }

		/// <summary>
		/// Constructs a new instance of this exception.
		/// </summary>
		/// <param name="message">Describes the reason for the exception.</param>
		/// <param name="innerException">An exception that precipitated this exception.</param>
		public InvalidRestResponseException ( string message, Exception innerException ) : base ( message, innerException ) { _message = message; }

		/// <summary>
		/// Constructs an instance of this class.
		/// </summary>
		/// <param name="info">
		/// The SerializationInfo that holds the serialized object data about 
		/// the exception being thrown. 
		/// </param>
		/// <param name="context">
		/// The StreamingContext that contains contextual information about 
		/// the source or destination. 
		/// </param>
		protected InvalidRestResponseException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// This ctor is important for proper de-serialization

			// Reset the property value using the SerializationInfo.
			if (info != null)
			{
				// Reads the key written by GetObjectData, so the two key names must stay the same.
				_message = info.GetString("_message");
			}
		}

		// Serializing the exception object
		/// <summary>
		/// Serializes the exception.
		/// </summary>
		/// <param name="info">
		/// The SerializationInfo that holds the serialized object data about 
		/// the exception being thrown. 
		/// </param>
		/// <param name="context">
		/// The StreamingContext that contains contextual information about 
		/// the source or destination. 
		/// </param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Serialize the base class exception field
			base.GetObjectData(info, context);

			if (info != null)
			{
				// Assign the serialization info values
				info.AddValue("_message", _message);
			}
		}
	}
}
