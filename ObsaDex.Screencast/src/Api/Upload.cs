/*
 * Wraps the upload calls. BeginUpload returns a mediaId, AppendData posts a stream chunk for that
 * mediaId at a given offset, and GetInfo reads back the stored file name and received byte count.
 * GetMaxChunkSize asks for the chunk size limit without authentication.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Xml;
using ObsaDex.Screencast.Net.Rest;

namespace ObsaDex.Screencast.Api
{
	public class Upload
	{
		public class UploadInfo
		{
			private string _mediaId;
			private string _fileName;
			private long _bytesReceived;

			public string MediaId
			{
				get { return _mediaId; }
				set { _mediaId = value; }
			}

			public string FileName
			{
				get { return _fileName; }
				set { _fileName = value; }
			}

			public long BytesReceived
			{
				get { return _bytesReceived; }
				set { _bytesReceived = value; }
			}

			/// <summary>
			/// The paths are relative to the response node and all three values are required, so a
			/// missing value throws XmlValueNotFoundException.
			/// </summary>
			public void FromXml(XmlNode xmlNode)
			{
				MediaId = MethodCaller.ParseXmlReturnString(xmlNode, "uploadInfo/mediaId");
				FileName = MethodCaller.ParseXmlReturnString(xmlNode, "uploadInfo/fileName");
				BytesReceived = MethodCaller.ParseXmlReturnInt64(xmlNode, "uploadInfo/totalReceived");
			}
		}


		/// <summary>
		/// Same as the full overload, with isAttachment set to false.
		/// </summary>
		public static String BeginUpload(Int64 dataLength, String fileName, String mediaSetId, Int32 width, Int32 height, string authCode)
		{
			return BeginUpload(dataLength, fileName, mediaSetId, width, height, false, authCode);
		}

		/// <summary>
		/// Width and height are sent only when positive, so 0 omits them; for example, width 640
		/// and height 0 sends only width=640. isAttachment is sent as "True" or "False".
		/// </summary>
		public static String BeginUpload(Int64 dataLength, String fileName, String mediaSetId, Int32 width, Int32 height, bool isAttachment, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("dataLength", dataLength.ToString());
			parameters.Add("fileName", fileName);
			parameters.Add("mediaSetId", mediaSetId);
			parameters.Add("isAttachment", isAttachment.ToString());
			if (width > 0)
			{
				parameters.Add("width", width.ToString());
			}
			if (height > 0)
			{
				parameters.Add("height", height.ToString());
			}

			return MethodCaller.PerformGetCallReturnString( authCode, "Screencast.Upload.BeginUpload", parameters, "mediaId");
		}

		/// <summary>
		/// Posts fileData as a binary parameter named "fileData" alongside mediaId, dataLength and
		/// offset, and returns the response's "bytesReceived" value as an int.
		/// </summary>
		public static int AppendData(String mediaId, int dataLength, Int64 offset, System.IO.Stream fileData, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("mediaId", mediaId);
			parameters.Add("dataLength", dataLength.ToString());
			parameters.Add("offset", offset.ToString());

			Dictionary<string, System.IO.Stream> streams = new Dictionary<string,System.IO.Stream>();
			streams.Add("fileData", fileData);

			return MethodCaller.PerformPostCallReturnInt(authCode, "Screencast.Upload.AppendData", parameters, streams, "bytesReceived");
		}

		public static UploadInfo GetInfo(String mediaId, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("mediaId", mediaId);


			XmlNode response = MethodCaller.PerformGetCallReturnXml(authCode, "Screencast.Upload.GetInfo", parameters);

			UploadInfo info = new UploadInfo();
			info.FromXml(response);

			return info;
		}

		/// <summary>
		/// Passes a null authCode, so the call uses AuthenticationType.None and sends no parameters
		/// besides the method name.
		/// </summary>
		public static int GetMaxChunkSize()
		{
			return MethodCaller.PerformGetCallReturnInt(null, "Screencast.Upload.GetMaxChunkSize", null, "maxUploadChunkSize");
		}

	}
}
