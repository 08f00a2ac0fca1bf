using System;
using System.Net;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Collections.ObjectModel;

namespace ObsaDex.Net
{
    /// <summary>
    /// Represents an email address.
    /// </summary>
    public class RichMailAddress
    {
        /// <summary>
        /// Creates an instance of the RichMailAddress class.
        /// </summary>
        /// <param name="address">The email address to use.</param>
        public RichMailAddress(string address)
        {
            Address = address;
        }

        /// <summary>
        /// Creates an instance of the RichMailAddress class.
        /// </summary>
        /// <param name="address">The email address to use.</param>
        /// <param name="displayName">The descriptive name to associate with the supplied email address.</param>
        public RichMailAddress(string address, string displayName)
        {
            Address = address;
            DisplayName = displayName;
        }

        /// <summary>
        /// Creates an instance of the RichMailAddress class.
        /// </summary>
        /// <param name="mailAddress">The MailAddress instance to initialize this instance with.</param>
        public RichMailAddress(RichMailAddress mailAddress)
        {
            Address = mailAddress.Address;
            DisplayName = mailAddress.DisplayName;
        }

        /// <summary>
        /// Gets or sets the email address.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Gets or sets the display name, describing the email address.
        /// </summary>
        public string DisplayName { get; set; }
    }

    /// <summary>
    /// Represents an email message.
    /// </summary>
    public class RichEmail : IDisposable
    {
        /// <summary>
        /// The placeholder address that To, From and ReplyTo start with.
        /// </summary>
        const string PlaceholderAddress = "fake@email.com";

        /// <summary>
        /// Initializes a new instance of the RichEmail object.
        /// </summary>
        /// <param name="smtpServer">The host address of the SMTP server. Can include the port number in the format 'mailserver.mydomain.com:8025'. If no port number is provided, port 25 will be assumed.</param>
        public RichEmail(string smtpServer)
        {
            Initialize(smtpServer, -1, "", "", false);
        }

        /// <summary>
        /// Initializes a new instance of the RichEmail object.
        /// </summary>
        /// <param name="smtpServer">The host address of the SMTP server. Can include the port number in the format: 'mailserver.mydomain.com:8025'. If no port number is provided then the port number in the port parameter will be used.</param>
        /// <param name="port">The port the SMTP server is using. If there is no port in the smtpServer parameter, this value will be used. The valid port range is 0-65535</param>
        public RichEmail(string smtpServer, int port)
        {
            if (port < 0 || port > ushort.MaxValue)
            {
                throw new ArgumentOutOfRangeException("port", string.Format("Port {0} is out of range. The valid port range is 0 to {1}", port, ushort.MaxValue));
            }

            Initialize(smtpServer, port, "", "", false);
        }

        /// <summary>
        /// Initializes a new instance of the RichEmail object.
        /// </summary>
        /// <param name="smtpServer">The host address of the SMTP server. Can include the port number in the format: 'mailserver.mydomain.com:8025'. If no port number is provided then the port number in the port parameter will be used.</param>
        /// <param name="port">The port the SMTP server is using. If there is no port in the smtpServer parameter, this value will be used. The valid port range is 0 to 65535.</param>
        /// <param name="userName">The user name to use when logging into the SMTP server.</param>
        /// <param name="password">The password to use when logging into the SMTP server.</param>
        /// <param name="useSSL">Whether to use SSL transport when sending email.</param>
        public RichEmail(string smtpServer, int port, string userName, string password, bool useSSL)
        {
            if (port < 0 || port > ushort.MaxValue)
            {
                throw new ArgumentOutOfRangeException("port", string.Format("Port {0} is out of range. The valid port range is 0 to {1}", port, ushort.MaxValue));
            }

            Initialize(smtpServer, port, userName, password, useSSL);
        }

        /// <summary>
        /// Gets the value of the SMTP server host.
        /// </summary>
        public string SmtpServer { get; private set; }

        /// <summary>
        /// Gets the value of the Port.
        /// </summary>
        public int Port { get; private set; }

        /// <summary>
        /// Gets the user name used when logging into the SMTP server.
        /// </summary>
        public string Username { get; private set; }

        /// <summary>
        /// Gets the password used when logging into the SMTP server.
        /// </summary>
        public string Password { get; private set; }

        /// <summary>
        /// Gets whether to use SSL transport when sending email.
        /// </summary>
        public bool UseSSL { get; private set; }

        private RichMailAddress _to = new RichMailAddress(PlaceholderAddress);

        /// <summary>
        /// Gets or sets the recipient's email address.
        /// </summary>
        public RichMailAddress To
        {
            get { return _to; }
            set
            {
                // value must not be null: value.Address is read before any check. A rejected
                // address throws and leaves the previous value in place.
                if (IsValidEmail(value.Address))
                {
                    _to = value;
                }
                else
                {
                    throw new FormatException("Invalid email address");
                }
            }
        }

        private RichMailAddress _from = new RichMailAddress(PlaceholderAddress);

        /// <summary>
        /// Gets or sets the sender's email address.
        /// </summary>
        public RichMailAddress From
        {
            get { return _from; }
            set
            {
                if (IsValidEmail(value.Address))
                {
                    _from = value;
                }
                else
                {
                    throw new FormatException("Invalid email address");
                }
            }
        }

        private RichMailAddress _replyTo = new RichMailAddress(PlaceholderAddress);

        /// <summary>
        /// Gets or sets the ReplyTo address. Defaults to the From address if not set or an invalid value.
        /// </summary>
        public RichMailAddress ReplyTo
        {
            get { return _replyTo; }
            set
            {
                if (IsValidEmail(value.Address))
                {
                    _replyTo = value;
                }
                else
                {
                    throw new FormatException("Invalid email address");
                }
            }
        }

        /// <summary>
        /// Gets or sets the email subject.
        /// </summary>
        public string Subject { get; set; }

        private string _body;

        /// <summary>
        /// Gets or sets the emails's text body.
        /// </summary>
        public string Body
        {
            get
            {
                return _body;
            }
            set
            {
                _body = value;
                // Throws NullReferenceException when set to null. The "{tsccrlf}" token is
                // expanded once here, on assignment, not when sending.
                _body = _body.Replace("{tsccrlf}", Environment.NewLine);
            }
        }

        /// <summary>
        /// Gets or sets the emails's alternate HTML body.
        /// </summary>
        public string HtmlBody { get; set; }

        private readonly Collection<string> _attachments = new Collection<string>();

        /// <summary>
        /// Gets the attachments collection.
        /// </summary>
        public Collection<string> Attachments { get { return _attachments; } }

        private readonly Collection<LinkedResource> _linkedResource = new Collection<LinkedResource>();

        /// <summary>
        /// Gets the linked resource collection.
        /// </summary>
        public Collection<LinkedResource> LinkedResource { get { return _linkedResource; } }

        private RichMailImportance _importance = RichMailImportance.Normal;

        /// <summary>
        /// Gets or sets whether the message is marked High or Low priority.
        /// </summary>
        public RichMailImportance Importance
        {
            get { return _importance; }
            set { _importance = value; }

        }

        /// <summary>
        /// Initializes this object with the SMTP information for future use.
        /// </summary>
        /// <param name="smtpServer">The host address of the SMTP server. Can include the port number in the format: 'mailserver.mydomain.com:8025'. If no port number is provided then the port number in the port parameter will be used.</param>
        /// <param name="port">The port the SMTP server is using. If there is no port in the smtpServer parameter, this value will be used. The valid port range is 0-65535.</param>
        /// <param name="userName">The user name to use when logging into the SMTP server.</param>
        /// <param name="password">The password to use when logging into the SMTP server.</param>
        /// <param name="useSSL">Whether to use SSL transport when sending email.</param>
        private void Initialize(string smtpServer, int port, string userName, string password, bool useSSL)
        {
            // Find out if there's a port number in the URL too.
            Regex r = new Regex(@"^(([a-z]|[A-Z]|[0-9]|[\.\-])+)(:{1}(\d+))$", RegexOptions.IgnoreCase);
            // Matches only hosts made of letters, digits, dots and hyphens followed by ":digits",
            // so "mail-host:8025" gives host "mail-host" and port 8025. A host with an underscore
            // does not match and the whole string, port included, is kept as the host.
            var urlMatch = r.Match(smtpServer);
            if (urlMatch.Success)
            {
                var urlFromMatch = urlMatch.Groups[1].Value;

                int portFromMatch;
                // The regex guarantees digits, but a value past int.MaxValue fails to parse and
                // falls back to 25. A parsed value above 65535 is not range-checked here, unlike
                // the port parameter.
                if (!int.TryParse(urlMatch.Groups[4].Value, out portFromMatch))
                {
                    // The string was formatted like a port number and so matched
                    // the regular expression, but couldn't be parsed. Since it 
                    // wasn't purely a port number specification anyways, ignore
                    // it and just let the user take the default.
                    portFromMatch = 25;
                }

                // A port in the server string always wins over the port parameter.
                SmtpServer = urlFromMatch;
                Port = portFromMatch;
            }
            else
            {
                // -1 is the marker used by the single-argument constructor for "no port given";
                // the other constructors reject negative ports, so -1 can only come from there.
                if (port == -1)
                {
                    SmtpServer = smtpServer;
                    Port = 25;
                }
                else
                {
                    SmtpServer = smtpServer;
                    Port = port;
                }
            }

            Username = userName;
            Password = password;
            UseSSL = useSSL;
        }

        /// <summary>
        /// Validates an email address.
        /// </summary>
        /// <param name="emailAddress">An email address of the form user@host.</param>
        /// <returns>Whether the email address is valid.</returns>
        public static bool IsValidEmail(string emailAddress)
        {
            // The placeholder address that To, From and ReplyTo start with is treated as invalid,
            // so Send can tell an address that was never set from a real one.
            if (emailAddress == PlaceholderAddress)
            {
                return false;
            }

            try
            {
                // Only the parse result matters; the created MailAddress is discarded. A null
                // address makes the constructor throw, so null also yields false.
                new MailAddress(emailAddress);
            }
            // If the address contains an invalid character. Happens if
            // there is a comma in the display name (for example).
            catch (ArgumentException) { return false; }
            catch (FormatException) { return false; }
            // Just to be safe...they might name new exceptions 
            // that make it through.
            catch (Exception) { return false; }

            return true;
        }

        #region Instance Methods

        /// <summary>
        /// Sends the email.
        /// </summary>
        public void Send()
        {
            // Null checks etc
            if (string.IsNullOrEmpty(SmtpServer))
            {
                throw new SmtpException("The SMTP server has not been configured.");
            }

            if (!IsValidEmail(From.Address))
            {
                throw new SmtpException("The From address is not valid.");
            }

            if (!IsValidEmail(To.Address))
            {
                throw new SmtpException("The To address is not valid.");
            }

            if (!IsValidEmail(ReplyTo.Address))
            {
                // An unset or invalid ReplyTo falls back to a copy of From, so later edits to From
                // do not change it. This replaces the stored ReplyTo, so the fallback persists
                // after Send.
                ReplyTo = new RichMailAddress(From);
            }

            // Create the email message.
            using (MailMessage message = new MailMessage(new MailAddress(From.Address, From.DisplayName),
                                                        new MailAddress(To.Address, To.DisplayName)))
            {
                // ReplyTo is guaranteed valid by the fallback above, so this MailAddress
                // constructor does not throw on the address.
                message.ReplyToList.Add(new MailAddress(ReplyTo.Address, ReplyTo.DisplayName));
                message.Subject = Subject;

                if (Importance != RichMailImportance.Normal)
                {
                    // Normal adds no header; Low and High are written as their enum names, "Low"
                    // or "High".
                    message.Headers.Add("Importance", Importance.ToString());
                }

                foreach (string filePath in Attachments)
                {
                    // Each path is opened when the Attachment is created; a missing file throws
                    // here, before anything is sent. The attachments are disposed with the message
                    // at the end of the using block.
                    message.Attachments.Add(new Attachment(filePath));
                }

                // The plain view is always added; it is empty when Body was never set.
                AlternateView plainView = AlternateView.CreateAlternateViewFromString(Body ?? string.Empty, null, "text/plain");
                message.AlternateViews.Add(plainView);

                // The HTML view and linked resources are added only when HtmlBody is non-empty;
                // otherwise LinkedResource entries are ignored.
                if (!string.IsNullOrEmpty(HtmlBody))
                {
                    AlternateView htmlView = AlternateView.CreateAlternateViewFromString(HtmlBody, null, "text/html");
                    foreach (LinkedResource resource in LinkedResource)
                    {
                        htmlView.LinkedResources.Add(resource);
                    }

                    message.AlternateViews.Add(htmlView);
                    message.IsBodyHtml = true;
                }

                // SmtpServer was already checked at the start of Send and has no public setter, so
                // this branch cannot be reached.
                if (string.IsNullOrEmpty(SmtpServer))
                {
                    throw new ArgumentException(string.Format("The SMTP server is invalid: {0}", SmtpServer));
                }

                // Setup the client; it is disposed once the message is sent.
                using var client = new SmtpClient(SmtpServer, Port);
                // Credentials and EnableSsl are set only when a user name exists, so UseSSL has no
                // effect for anonymous sending.
                if (!string.IsNullOrEmpty(Username))
                {
                    client.Credentials = new NetworkCredential(Username, Password);
                    client.EnableSsl = this.UseSSL;
                }

                // Send it off.
                client.Send(message);
            }
        }

        #endregion

        #region Implementation of IDisposable

        /// <summary>
        /// Cleans up resources used by this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleans up resources used by this object.
        /// </summary>
        /// <param name="disposing">Whether the object is being manually disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the list of file paths is cleared; the LinkedResource items and any open
                // streams are not disposed here.
                Attachments.Clear();
            }
        }
        #endregion
    }
}
