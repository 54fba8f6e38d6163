/*
 * Plain in-memory IMailServiceRegistry whose SMTP and template settings are auto-properties
 * holding whatever is set, defaulting to null, zero or false.
 */
namespace TellaLin.Interfaces.MailingService
{
    public class MailServiceRegistryStub : IMailServiceRegistry
    {
        public bool UseCustomMailTemplate { get; set; }
        public string MailTemplatePath { get; set; }
        public string SmtpServer { get; set; }
        public int SmtpPort { get; set; }
        public bool SmtpAuthenticationRequired { get; set; }
        public bool SmtpIsSSLRequired { get; set; }
        public string SmtpUser { get; set; }
        public string SmtpPassword { get; set; }
        public string SmtpAdministratorMail { get; set; }
        public bool SmtpRelayPermission { get; set; }
        public bool SmtpUseTellaLin { get; set; }
        public bool ExtendedAssistantRights { get; set; }
        /// <summary>
        /// Read-only and fixed to "de"; it has no setter, unlike every other property here.
        /// </summary>
        public string CultureInfo { get { return "de"; } }
    }
}
