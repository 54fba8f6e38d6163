/*
 * Exposes the mail and SMTP settings as typed properties. Each one is read and written through
 * RegistryBase's GetValue and SetValue under a fixed key, in the section chosen by the
 * constructor. InitBindings registers the class once with the IoC kernel as a singleton for
 * IMailServiceRegistry, so code resolving that interface gets one shared instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PrilaVia.Utils.Registry;
using TellaLin.Interfaces.MailingService;

namespace TellaLin.Core.Services.Settings
{
    public class MailingServiceRegistry : RegistryBase, IMailServiceRegistry
    {
        /// <summary>
        /// Shared by every instance and thread, these guard the one-time binding in InitBindings.
        /// </summary>
        private static readonly object locked = new object();
        private static bool isInitialized;

        [ExcludeFromCodeCoverage]
        public static void InitBindings()
        {
            // The first check skips the lock once binding is done. The second check, inside the
            // lock, stops two threads that both passed the first one from binding twice.
            if (isInitialized) return;
            lock (locked)
            {
                if (isInitialized) return;
                PrilaVia.Utils.IoC.IoC.Kernel.Bind<IMailServiceRegistry>().To<MailingServiceRegistry>().InSingletonScope();
                isInitialized = true;
            }
        }

        /// <summary>
        /// All users read and write the same "Mail" section of TellaLin.ini under the common
        /// application data folder, so a change here affects every account on the machine.
        /// </summary>
        public MailingServiceRegistry()
            : base(Environment.SpecialFolder.CommonApplicationData, @"TellaLin\TellaLin.ini", "Mail")
        {
        }

        /// <summary>
        /// Each getter passes its second argument to GetValue as the default. The stored key is the
        /// string literal, not the property name.
        /// </summary>
        public bool UseCustomMailTemplate
        {
            get { return GetValue("UseCustomMailTemplate", false); }
            set { SetValue("UseCustomMailTemplate", value); }
        }

        /// <summary>
        /// The key differs from the property name. Renaming the property keeps the stored value,
        /// but changing "MailTemplate" would leave existing values unread.
        /// </summary>
        public string MailTemplatePath
        {
            get { return GetValue("MailTemplate", String.Empty); }
            set { SetValue("MailTemplate", value); }
        }

        public string SmtpServer
        {
            get { return GetValue("SmtpServer", "localhost"); }
            set { SetValue("SmtpServer", value); }
        }

        public int SmtpPort
        {
            // The default 25 is the standard SMTP port.
            get { return GetValue("SmtpPort", 25); }
            set { SetValue("SmtpPort", value); }
        }

        public bool SmtpAuthenticationRequired
        {
            get { return GetValue("SmtpAuthentication", false); }
            set { SetValue("SmtpAuthentication", value); }
        }

        public bool SmtpIsSSLRequired
        {
            get { return GetValue("SmtpSSLRequired", false); }
            set { SetValue("SmtpSSLRequired", value); }
        }

        public string SmtpUser
        {
            get { return GetValue("SmtpUser", String.Empty); }
            set { SetValue("SmtpUser", value); }
        }

        public string SmtpPassword
        {
            get { return GetValue("SmtpPassword", String.Empty); }
            set { SetValue("SmtpPassword", value); }
        }

        public string SmtpAdministratorMail
        {
            get { return GetValue("AdministratorMail", String.Empty); }
            set { SetValue("AdministratorMail", value); }
        }

        public bool SmtpRelayPermission
        {
            get { return GetValue("SmtpRelayPermission", false); }
            set { SetValue("SmtpRelayPermission", value); }
        }
    }
}
