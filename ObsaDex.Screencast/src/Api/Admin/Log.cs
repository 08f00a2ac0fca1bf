/*
 * Provides admin log calls. SearchParameters turns a date range and a media filter into request
 * parameters, and GetUserDiskUsage asks the service for a user's byte count.
 */
using System;
using System.Collections.Specialized;

using ObsaDex.Screencast.Net.Rest;

namespace ObsaDex.Screencast.Api.Admin
{
	/// <summary>
	/// Log object
	/// </summary>
	public class Log
	{
		public class SearchParameters
		{
			public enum MediaType
			{
				AllMedia = 0,
				NotMedia = 1,
				Image = 2,
				Video = 3,
				Audio = 4
			}

			#region Data members

			/// <summary>
			/// Defaults of MinValue and MaxValue make an unset range span every representable date;
			/// both dates are still sent, formatted by ScreencastDateTime.ToString.
			/// </summary>
			private DateTime _startDate = DateTime.MinValue;
			private DateTime _endDate = DateTime.MaxValue;
			private MediaType _media;

			#endregion

			#region Properties
			public DateTime StartDate
			{
				get { return _startDate; }
				set { _startDate = value; }
			}

			public DateTime EndDate
			{
				get { return _endDate; }
				set { _endDate = value; }
			}

			public MediaType Media
			{
				get { return _media; }
				set { _media = value; }
			}
			#endregion

			#region Methods

			public void AddToParameters(NameValueCollection parameters)
			{
				if (parameters == null)
				{
					throw new ArgumentNullException("parameters");
				}

				parameters.Add("startDate", ScreencastDateTime.ToString(StartDate));
				parameters.Add("endDate", ScreencastDateTime.ToString(EndDate));
				// The media type is sent as its number; for example, Video becomes "3".
				parameters.Add("mediaType", ((int)this.Media).ToString());
			}
			#endregion
		}

		#region Methods

		#region Static Getters
		/// <summary>
		/// Gets user's total disk usage.
		/// </summary>
		/// <param name="userId">User Id of the user</param>
		public static Int64 GetUserDiskUsage( string userId, string authCode)
		{			
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add( "userId", userId );

			// Convert.ToInt64 turns a null bytesUsed into 0 and throws FormatException on text
			// that is not a whole number.
			return Convert.ToInt64(MethodCaller.PerformGetCallReturnString( authCode,
				"Screencast.Admin.Log.GetUserDiskUsage",
				parameters,
                "bytesUsed" ) );
		}
		#endregion
		#endregion
	}
}
