/*
 * Holds one way of naming an account (an email, a user name or a user id) along with which kind it
 * is, and writes it into a request parameter collection. The text and its kind are set together
 * through SetIdentifier by the two-argument constructor and the As… methods. AddToParameters then
 * adds one entry whose key depends on the kind.
 */
using System;

using ObsaDex.Screencast.Net.Rest;

namespace ObsaDex.Screencast.Api
{
	  [Serializable]
    public class AccountIdentifier
    {
        /// <summary>
        /// Email is 0, so an instance built with the parameterless constructor counts as an email
        /// until Type is set.
        /// </summary>
        public enum IdentifierType
        {
            Email = 0,
            UserName,
            UserId
        }

        #region Data Members
        private string _identifyingInfo;
        private IdentifierType _type;
        #endregion

        #region Constructor(s)
        /// <summary>
        /// Sets both values in one step so the text and its kind stay matched; each As… call
        /// replaces the earlier identifier rather than adding a second one.
        /// </summary>
        private void SetIdentifier(string identifier, IdentifierType type)
        {
            IdentifyingInfo = identifier;
            Type = type;
        }

        public AccountIdentifier(string identifier, IdentifierType type)
        {
            SetIdentifier(identifier, type);
        }

        /// <summary>
        /// Leaves IdentifyingInfo null and Type at Email until a property or an As… method sets
        /// them.
        /// </summary>
        public AccountIdentifier()
        {
        }
        #endregion

        #region Methods

        public void AsUserId(string userId)
        {
            SetIdentifier(userId, IdentifierType.UserId);
        }

        public void AsUserName(string userName)
        {
            SetIdentifier(userName, IdentifierType.UserName);
        }

        public void AsEmail(string email)
        {
            SetIdentifier(email, IdentifierType.Email);
        }

		public void AddToParameters(System.Collections.Specialized.NameValueCollection parameters)
		{
			if(parameters == null)
			{
				throw new ArgumentNullException("parameters");
			}

			// Any Type value outside the three named members leaves the key as the empty string.
			string pType = string.Empty;
			switch(Type)
			{
				case IdentifierType.Email:
					pType = "emailAddress";
					break;
				case IdentifierType.UserId:
					pType = "userId";
					break;
				case IdentifierType.UserName:
					pType = "userName";
					break;
			}
			// NameValueCollection.Add appends, so if the collection already holds this key the
			// values are joined with a comma under it; for example, UserName with "bob" on an
			// empty collection gives userName=bob.
			parameters.Add(pType, IdentifyingInfo);
		}

		#endregion

        #region Properties
        public string IdentifyingInfo
        {
            get
            {
                return _identifyingInfo;
            }

            set
            {
                _identifyingInfo = value;
            }
        }

        public IdentifierType Type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
            }
        }
        #endregion

    }
}
