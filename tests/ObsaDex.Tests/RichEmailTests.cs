/*
 * Sends mail through RichEmail to a local netDumbster SMTP server and inspects what arrives. It
 * also checks how a "host:port" string is split and that bad or missing recipients are rejected.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Mail;
using netDumbster.smtp;
using ObsaDex.Net;
using Xunit;

namespace ObsaDex.Tests
{
	public class RichEmailTests
	{
		[Fact]
		public void SendDeliversAddressesViewsAttachmentAndImportance()
		{
			using SimpleSmtpServer server = SimpleSmtpServer.Start();
			// The fixed file name lets the test find it again in the raw message data.
			string attachment = Path.Combine(Path.GetTempPath(), "rich-email-report.txt");
			File.WriteAllText(attachment, "attached text");

			using (RichEmail email = new RichEmail("localhost:" + server.Configuration.Port))
			{
				email.From = new RichMailAddress("sender@example.com", "Sender");
				email.To = new RichMailAddress("receiver@example.com");
				email.Subject = "Quarterly report";
				email.Body = "plain text";
				email.HtmlBody = "<p>html text</p>";
				email.Importance = RichMailImportance.High;
				email.Attachments.Add(attachment);
				email.Send();

				// Once sent, ReplyTo holds the From address.
				Assert.Equal("sender@example.com", email.ReplyTo.Address);
			}
			// The attachment is deleted only after the email has been disposed.
			File.Delete(attachment);

			SmtpMessage message = Assert.Single(server.ReceivedEmail);
			Assert.Equal("sender@example.com", message.FromAddress.Address);
			Assert.Equal("receiver@example.com", Assert.Single(message.ToAddresses).Address);
			Assert.Equal("sender@example.com", Assert.Single(message.ReplyToAddresses).Address);
			Assert.Equal("Quarterly report", message.Subject);
			// RichMailImportance.High shows up as an Importance header whose value is High.
			Assert.Equal("High", message.Headers["Importance"]);
			// Both the plain body and the HTML body travel as their own parts, next to the named
			// attachment.
			Assert.Contains("text/plain", message.Data);
			Assert.Contains("text/html", message.Data);
			Assert.Contains("rich-email-report.txt", message.Data);
		}

		[Fact]
		public void SendWithOnlyAnHtmlBodyToAHyphenatedHost()
		{
			using RichEmail hyphenated = new RichEmail("mail-server.example.com:2525");
			// Splitting at the colon keeps the hyphenated host whole and parses 2525 as the port.
			Assert.Equal("mail-server.example.com", hyphenated.SmtpServer);
			Assert.Equal(2525, hyphenated.Port);

			using SimpleSmtpServer server = SimpleSmtpServer.Start();
			using RichEmail email = new RichEmail("localhost:" + server.Configuration.Port);
			email.From = new RichMailAddress("sender@example.com");
			email.To = new RichMailAddress("receiver@example.com");
			email.HtmlBody = "<p>html only</p>";
			email.Send();

			// A message carrying only an HTML body is still delivered.
			Assert.Contains("html only", Assert.Single(server.ReceivedEmail).Data);
		}

		[Fact]
		public void InvalidOrMissingRecipientIsRejected()
		{
			using RichEmail email = new RichEmail("localhost", 25);

			// Setting To with a malformed address throws FormatException, so To is never set.
			Assert.Throws<FormatException>(() => email.To = new RichMailAddress("not an address"));

			email.From = new RichMailAddress("sender@example.com");
			// When there is a From but no recipient, Send throws SmtpException.
			Assert.Throws<SmtpException>(() => email.Send());
		}
	}
}
