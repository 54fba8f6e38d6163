/*
 * Builds a MIME message from an IMailing and sends it over SMTP using the settings in an
 * IMailServiceRegistry. InitBindings binds the class as the singleton IMailServiceClient. SendMail
 * uses the registry's administrator address when the content's Sender or From is blank, splits
 * semicolon-separated recipient lists, adds attachments and an inline logo, then connects,
 * authenticates if required, sends and disconnects.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;
using MimeKit.Utils;
using TellaLin.Dao.Mails;
using TellaLin.Interfaces.MailingService;

namespace TellaLin.Business.DataAccess
{
	[ExcludeFromCodeCoverage]
	public class MailServiceClient : IMailServiceClient
	{
		public static void InitBindings()
		{
			// When TryRegister returns false, the binding step is skipped.
			if (!Mapper.TryRegister(typeof(MailServiceClient).FullName))
			{
				return;
			}

			IoC.Kernel.Bind<IMailServiceClient>().To<MailServiceClient>().InSingletonScope();
		}

		public void SendMail(IMailServiceRegistry service, IMailing content)
		{
			if (service == null)
			{
				throw new System.ArgumentNullException(nameof(service));
			}

			if (content == null)
			{
				throw new System.ArgumentNullException(nameof(content));
			}

			MailboxAddress sender = MailboxAddress.Parse(string.IsNullOrWhiteSpace(content.Sender) ? service.SmtpAdministratorMail : content.Sender);
			MailboxAddress from = MailboxAddress.Parse(string.IsNullOrWhiteSpace(content.From) ? service.SmtpAdministratorMail : content.From);
			MimeMessage message = new MimeMessage();
			BodyBuilder bodyBuilder = new BodyBuilder
			{
				HtmlBody = content.Content ?? string.Empty
			};

			message.Sender = sender;
			message.From.Add(from);
			message.ReplyTo.Add(from);
			AddRecipients(message.To, content.To);
			AddRecipients(message.Cc, content.Cc);
			AddRecipients(message.Bcc, content.Bcc);
			message.Subject = content.Subject ?? string.Empty;
			message.MessageId = CreateMessageId(sender, from);

			if (content.MailAttachements != null)
			{
				foreach (IMailAttachement attachment in content.MailAttachements)
				{
					// ContentType.Parse throws on a malformed MimeType, which ends the send before
					// any SMTP connection is opened.
					ContentDisposition contentDisposition = bodyBuilder.Attachments.Add(attachment.FileName, attachment.Content, ContentType.Parse(attachment.MimeType)).ContentDisposition;
					// All three disposition dates of one attachment share this single timestamp.
					System.DateTimeOffset now = new System.DateTimeOffset(TimeHelper.Now());

					contentDisposition.CreationDate = now;
					contentDisposition.ModificationDate = now;
					contentDisposition.ReadDate = now;
					contentDisposition.FileName = attachment.FileName;
					contentDisposition.Size = attachment.Content.Length;
				}
			}

			// The logo is embedded only when the HTML references its content id, and it must be
			// added before ToMessageBody builds the body.
			if (bodyBuilder.HtmlBody.Contains("cid:tellalin_36dpi.png"))
			{
				AddTellaLinLogo(bodyBuilder);
			}

			message.Body = bodyBuilder.ToMessageBody();

			using (SmtpClient client = new SmtpClient())
			{
				// When SSL is required, the SMTPS port uses TLS on connect and any other port must
				// offer STARTTLS; otherwise the connection stays plain.
				client.Connect(service.SmtpServer, service.SmtpPort, service.SmtpIsSSLRequired
					? (service.SmtpPort == 465 ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.StartTls)
					: SecureSocketOptions.None);

				if (service.SmtpAuthenticationRequired)
				{
					client.Authenticate(service.SmtpUser, service.SmtpPassword);
				}

				client.Send(message);
				client.Disconnect(true);
			}
		}

		private static void AddTellaLinLogo(BodyBuilder bodyBuilder)
		{
			// A missing resource in the assembly containing Factory throws InvalidDataException.
			using (Stream resourceStream = typeof(Factory).Assembly.GetManifestResourceStream("TellaLin.Business.Resources.tellalin_36dpi.png"))
			{
				if (resourceStream == null)
				{
					throw new InvalidDataException("TellaLin.Business.Resources.tellalin_36dpi.png not found.");
				}

				using (MemoryStream content = new MemoryStream())
				{
					resourceStream.CopyTo(content);

					MimeEntity linkedResource = bodyBuilder.LinkedResources.Add("tellalin_36dpi.png", content.ToArray(), ContentType.Parse("image/png"));

					linkedResource.ContentDisposition = new ContentDisposition(ContentDisposition.Inline);
					// This id has to match the "cid:" reference in the HTML for the image to show
					// inline.
					linkedResource.ContentId = "tellalin_36dpi.png";
				}
			}
		}

		private static void AddRecipients(InternetAddressList addresses, string value)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				return;
			}

			value.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries)
				.Select(address => address.Trim())
				.Where(address => !string.IsNullOrWhiteSpace(address))
				.Select(MailboxAddress.Parse)
				.ToList()
				.ForEach(addresses.Add);
		}

		private static string CreateMessageId(MailboxAddress sender, MailboxAddress from)
		{
			string senderDomain = sender.Address;
			string fromDomain = from.Address;
			int senderIndex = senderDomain.LastIndexOf('@');
			int fromIndex = fromDomain.LastIndexOf('@');

			return MimeUtils.GenerateMessageId(senderIndex >= 0
				? senderDomain.Substring(senderIndex + 1)
				: fromDomain.Substring(fromIndex + 1));
		}
	}
}
