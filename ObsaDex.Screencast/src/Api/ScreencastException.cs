/*
 * Carries a Screencast failure as an exception together with an ErrorCode. Values below the client
 * block are the numbers a RestCallFailException carries, cast across directly. Values from 1000 up
 * are set by constructors that wrap a specific client-side exception type, so the caller only
 * passes the inner exception and the code follows from its type. The code is also written into
 * serialization data alongside the base Exception data.
 */
using System;
using System.Net;
using System.Runtime.Serialization;
using System.Security.Permissions;
using ObsaDex.Net.Rest;
using ObsaDex.Screencast.Net.Rest;

namespace ObsaDex.Screencast.Api
{
    [Serializable]
    public class ScreencastException : Exception
    {
        #region Fields (1)
        /// <summary>
        /// Stays NotSet (-1) when a constructor takes no code, and also when the
        /// RestCallFailException constructor gets null.
        /// </summary>
        private ErrorCode _code = ErrorCode.NotSet;
        #endregion

        #region Enums and Structs (1)
        /// <summary>
        /// Values 0 to 53 are matched by number to service codes, so renumbering them changes how
        /// those codes are read; a number outside the list still casts and simply has no name.
        /// </summary>
        public enum ErrorCode
        {
            InvalidMethod = 0,
            NotYetImplemented = 1,
            InvalidParameter = 2,
            MissingParameter = 3,
            UserNotAuthorized = 4,
            ApplicationNotAuthorized = 5,
            DatabaseError = 6,
            InvalidOperation = 7,
            InsufficientPermission = 8,
            InvalidChunkSize = 9,
            IncorrectPassword = 10,
            UserNameDoesNotExist = 11,
            EmailAddressDoesNotExist = 12,
            EmailAddressInUse = 13,
            InvalidEmail = 14,
            UserNameInUse = 15,
            InvalidUserName = 16,
            ApiKeyNotFound = 17,
            MediaDoesNotExist = 18,
            MediaSetNotFound = 19,
            FileNotFound = 20,
            MediaGroupNotFound = 21,
            MediaGroupInvitationNotFound = 22,
            UserDisabled = 23,
            UserNotActivated = 24,
            UserOverBandwidthLimit = 25,
            UserOverDiskLimit = 26,
            UserTrialExpired = 27,
            UserAccountExpired = 28,
            UserAccountInfoNotFound = 29,
            ExternalError = 30,
            MediaGroupNameAlreadyExists = 31,
            VirusScanFailed = 32,
            SetDownloadStatus = 33,
            Deprecated = 34,
            FileAccessFailed = 35,
            MediaNotEmbeddable = 36,
            PlaylistNameAlreadyExists = 37,
            PlaylistNotFound = 38,
            PlaylistInvitationNotFound = 39,
            InvalidPassword = 40,
            InvalidForgetCode = 41,
            UnhandledException = 42,
            InvalidCharacter = 43,
            InvalidPrivacyLevel = 44,
            NotSupportedForHiddenFolders = 45,
            NotSupportedForHiddenPlaylists = 46,
            InvalidSecurityChecksum = 47,
            TemplateDoesNotExist = 48,
            NotSupportedForPasswordProtectedFolders = 49,
            NotSupportedForAuthenticatedFolders = 50,
            ImagingError = 51,
            DataConversionFailed = 52,
            ScreencastDown = 53,

            //Client error codes
            NotSet = -1,
            /// <summary>
            /// LocalErrorOffset and TransportMethodError share the value 1000, so a code set as one
            /// compares equal to the other.
            /// </summary>
            LocalErrorOffset = 1000,
            TransportMethodError = 1000,
            AuthenticationCodeNotFound = 1001,
            ExpectedReturnedDataNotFound = 1002,
            InvalidReturnedData = 1003,
            LocalFileError = 1004,
        }
        #endregion

        #region Properties (1)
        public ErrorCode Code { get { return _code; } }

        #endregion

        #region Methods and Indexers

        public ScreencastException() { }
        public ScreencastException(string message) : base(message) { }
        public ScreencastException(string message, ErrorCode errorCode) : base(message) { _code = errorCode; }
        public ScreencastException(string message, Exception innerException) : base(message, innerException) { }
        public ScreencastException(string message, ErrorCode errorCode, Exception innerException) : base(message, innerException) { _code = errorCode; }
        /// <summary>
        /// A WebException gets 1000, the start of the client range and the same value as
        /// TransportMethodError.
        /// </summary>
        public ScreencastException(string message, WebException webEx) : base(message, webEx) { _code = ErrorCode.LocalErrorOffset; }
        public ScreencastException(string message, AuthenticationCodeRequiredException authCodeEx) : base(message, authCodeEx) { _code = ErrorCode.AuthenticationCodeNotFound; }

        public ScreencastException(string message, XmlValueNotFoundException xmlValEx)
            : base(message, xmlValEx)
        {
            _code = ErrorCode.ExpectedReturnedDataNotFound;
        }

        public ScreencastException(string message, RestCallFailException restFailEx)
            : base(message, restFailEx)
        {
            // Example: a service code of 18 becomes MediaDoesNotExist.
            if (restFailEx != null)
                _code = (ErrorCode)restFailEx.Code;
        }

        public ScreencastException(string message, InvalidRestResponseException invalidRestRespEx) : base(message, invalidRestRespEx) { _code = ErrorCode.InvalidReturnedData; }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Stored under the name "Code" after the base Exception has written its own data.
            info.AddValue("Code", Code);
        }
        #endregion
    }
}
