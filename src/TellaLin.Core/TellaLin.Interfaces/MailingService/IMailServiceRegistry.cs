/*
 * Exposes the mail configuration the mailing service reads, grouping SMTP connection and
 * credential values with the template choice, culture and rights flags.
 */
namespace TellaLin.Interfaces.MailingService
{
    /// <summary>
    /// SMTP and mail template settings of the mailing service.
    /// </summary>
    public interface IMailServiceRegistry
    {
        /// <summary>
        /// UseCustomMailTemplate and MailTemplatePath are the only members with setters; every SMTP
        /// value is read-only through this interface.
        /// </summary>
        bool UseCustomMailTemplate { get; set; }
        string MailTemplatePath { get; set; }
        string SmtpServer { get; }
        int SmtpPort { get; }
        bool SmtpAuthenticationRequired { get; }
        bool SmtpIsSSLRequired { get; }
        string SmtpUser { get; }
        string SmtpPassword { get; }
        string SmtpAdministratorMail { get; }
        bool SmtpRelayPermission { get; }
        bool SmtpUseTellaLin { get; }
        string CultureInfo { get; }
        bool ExtendedAssistantRights { get; }
    }
}
