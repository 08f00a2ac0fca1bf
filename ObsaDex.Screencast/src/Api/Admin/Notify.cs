using System.Collections.Specialized;

using ObsaDex.Screencast.Net.Rest;

namespace ObsaDex.Screencast.Api.Admin
{
    public class Notify
    {
        #region Methods
        /// <summary>
        /// Resend activation email
        /// </summary>
        /// <param name="userName">the email address that was used to sign up</param>
        /// <param name="authCode">apikey signed with authentication</param>
        /// <returns>OK if success</returns>
        public static string SendActivateEmail(string userName, string authCode)
        {
            NameValueCollection parms = new NameValueCollection();
            parms.Add("userName", userName);
 
            // Returns the smtpResponse element text unchanged, so the caller decides whether it
            // means success.
            return MethodCaller.PerformGetCallReturnString(
                authCode,
                "Screencast.Admin.Notify.SendActivateEmail",
                parms,
                "smtpResponse");
        }
        #endregion
    }
}
