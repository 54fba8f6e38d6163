/*
 * Keeps the client's per-user settings in five sections of one TellaLin.ini file, reading each
 * value with a default on every get and writing it straight back on every set. InitBindings
 * registers a single shared instance with the injection kernel and resolves the five section
 * objects at the moment it runs, not when ClientRegistry is first requested. Each property maps to
 * one key in one section. The password is encrypted with an RSA key held in a named key container,
 * and grid column layouts are saved per customer and user in the grid section. Only the UI culture
 * is cached, and its setter clears that cache.
 */
namespace TellaLin.Wpf.Common.UI.Configuration
{
    using PrilaVia.Utils;
    using PrilaVia.Utils.IoC;
    using PrilaVia.Utils.Registry;

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;

    using TellaLin.Core.Services.AuthenticationService.Dto;
    using TellaLin.Enums.Configuration;
    using TellaLin.Enums.Core;
    using TellaLin.Enums.Settings;
    using TellaLin.Wpf.Common.UI.Entities;
    using ModernWpf;

    public class ClientRegistry : IClientRegistry
    {
        /// <summary>
        /// Filled by the first read of CurrentUiCulture and reset by its setter, so later reads
        /// skip the file.
        /// </summary>
        private CultureInfo cachedCultureInfo;

        public static void InitBindings()
        {
            // The section arguments are handed over by constructor parameter name to the one
            // instance the kernel creates later.
            IoC
                    .Kernel
            .Bind<IClientRegistry>()
            .To<ClientRegistry>()
            .InSingletonScope()
                .WithConstructorArgument("clientSection", IoC.Kernel.Get<TpClientSection>())
                .WithConstructorArgument("languageSection", IoC.Kernel.Get<TpLanguageSection>())
                .WithConstructorArgument("serviceSection", IoC.Kernel.Get<TpServiceSection>())
                .WithConstructorArgument("logonSection", IoC.Kernel.Get<TpLogonSection>())
                .WithConstructorArgument("gridSection", IoC.Kernel.Get<TpGridSection>());
        }

        public ClientRegistry(IRegistry clientSection, IRegistry languageSection, IRegistry serviceSection, IRegistry logonSection, IRegistry gridSection)
        {
            this.ClientSection = clientSection;
            this.LanguageSection = languageSection;
            this.ServiceSection = serviceSection;
            this.LogonSection = logonSection;
            this.GridSection = gridSection;

            // Provider type 1 is the RSA full type, and NoPrompt keeps the provider from showing
            // any user interface. Every instance opens the same named container, so it uses the
            // same persisted key pair, and a password encrypted earlier can be decrypted later.
            this.KeyContainer = new CspParameters(1)
            {
                KeyContainerName = "TellaLinContainer",
                Flags = CspProviderFlags.NoPrompt,
                ProviderName = "Microsoft Strong Cryptographic Provider"
            };
        }

        /// <summary>
        /// The five section classes differ only in the section name passed to the base; all use the
        /// application-data folder and the same file path.
        /// </summary>
        public class TpClientSection : RegistryBase
        {
            public TpClientSection() : base(Environment.SpecialFolder.ApplicationData, @"TellaLin\TellaLin.ini", "TpClient", false)
            {
            }
        }

        public class TpLanguageSection : RegistryBase
        {
            public TpLanguageSection() : base(Environment.SpecialFolder.ApplicationData, @"TellaLin\TellaLin.ini", "Localization", false)
            {
            }
        }

        public class TpServiceSection : RegistryBase
        {
            public TpServiceSection() : base(Environment.SpecialFolder.ApplicationData, @"TellaLin\TellaLin.ini", "Service", false)
            {
            }
        }

        public class TpLogonSection : RegistryBase
        {
            public TpLogonSection() : base(Environment.SpecialFolder.ApplicationData, @"TellaLin\TellaLin.ini", "Logon", false)
            {
            }
        }

        public class TpGridSection : RegistryBase
        {
            public TpGridSection() : base(Environment.SpecialFolder.ApplicationData, @"TellaLin\TellaLin.ini", "Grids", false)
            {
            }
        }

        private IRegistry ClientSection { get; }
        private IRegistry LanguageSection { get; }
        private CspParameters KeyContainer { get; }
        private IRegistry ServiceSection { get; }
        private IRegistry LogonSection { get; }
        private IRegistry GridSection { get; }

        /// <summary>
        /// Converts the password to and from UTF-16 bytes on both sides of the encryption, so
        /// Encrypt and Decrypt must keep using the same encoding.
        /// </summary>
        private static readonly UnicodeEncoding Encoder = new UnicodeEncoding();

        public bool IsTouchSelectionEnabled
        {
            get { return ClientSection.GetValue("IsTouchSelectionEnabled", true); }
            set { ClientSection.SetValue("IsTouchSelectionEnabled", value); }
        }

        public CultureInfo CurrentUiCulture
        {
            get
            {
                if (cachedCultureInfo != null)
                {
                    return cachedCultureInfo;
                }

                CultureInfo result;

                try
                {
                    // Without a stored value the current thread's UI culture name serves as the
                    // default.
                    var languageName = LanguageSection.GetValue("Language", Thread.CurrentThread.CurrentUICulture.Name);

                    // A purely numeric value is read as a culture identifier number, any other
                    // value as a culture name.
                    result = int.TryParse(languageName, out int lcid)
                            ? new CultureInfo(lcid)
                            : new CultureInfo(languageName);

                    // Only German and English are kept: a stored fr-FR, for example, becomes
                    // en-GB.
                    if (result.TwoLetterISOLanguageName != "de" && result.TwoLetterISOLanguageName != "en")
                    {
                        result = new CultureInfo("en-GB");
                    }

                    // A neutral culture has no region, so de becomes de-DE and en becomes en-GB; a
                    // specific culture such as de-AT passes through unchanged.
                    if (result.IsNeutralCulture)
                    {
                        result = result.Name switch
                        {
                            "de" => new CultureInfo("de-DE"),
                            "en" => new CultureInfo("en-GB"),
                            _ => new CultureInfo("en-GB"),
                        };
                    }
                }
                catch (ArgumentException)
                {
                    // An unknown culture name or number raises an ArgumentException, since
                    // CultureNotFoundException derives from it, and then German is used rather
                    // than the English fallback above.
                    result = new CultureInfo("de-DE");
                }

                cachedCultureInfo = result;
                return result;
            }
            set
            {
                LanguageSection.SetValue("Language", value.Name);
                // Clearing the cache makes the next read parse the stored name again through the
                // rules above.
                cachedCultureInfo = null;
            }
        }

        public string CoreServiceBaseUri
        {
            get { return ServiceSection.GetValue("ServiceBaseUrl", string.Empty); }
            set { ServiceSection.SetValue("ServiceBaseUrl", value); }
        }

        public string UserName
        {
            get { return LogonSection.GetValue("UserName", EnvironmentHelper.LogonName); }
            set { LogonSection.SetValue("UserName", value); }
        }

        public string Password
        {
            get
            {
                var encryptedPassword = LogonSection.GetValue("Password", string.Empty);
                if (!string.IsNullOrWhiteSpace(encryptedPassword))
                {
                    return Decrypt(encryptedPassword);
                }

                return string.Empty;
            }

            // The value is encrypted and written only while RememberUser is true; otherwise an
            // empty string replaces any stored password. RememberUser must therefore be set before
            // Password.
            set { LogonSection.SetValue("Password", RememberUser ? Encrypt(value) : string.Empty); }
        }

        public bool RememberUser
        {
            get { return LogonSection.GetValue("RememberUser", false); }
            set { LogonSection.SetValue("RememberUser", value); }
        }

        public bool ForceUserChange
        {
            get { return LogonSection.GetValue("ChangeUser", false); }
            set { LogonSection.SetValue("ChangeUser", value); }
        }

        public string ApplicationKey
        {
            get { return ClientSection.GetValue("ApplicationKey", string.Empty); }
            set { ClientSection.SetValue("ApplicationKey", value); }
        }

        public bool IsFlaggedForJustTimeTracking
        {
            get { return ClientSection.GetValue("JustTimeTracking", false); }
            set { ClientSection.SetValue("JustTimeTracking", value); }
        }

        public ViewingSystem ViewingSystem
        {
            // The stored name is parsed ignoring case, and a missing or unknown name gives
            // System60.
            get { return Enum.TryParse(ClientSection.GetValue("ViewingSystem", "System60"), true, out ViewingSystem viewingSystem) ? viewingSystem : ViewingSystem.System60; }
            set { ClientSection.SetValue("ViewingSystem", value.ToString()); }
        }

        public bool ShowExperimentalFeatures
        {
            get { return ClientSection.GetValue("Experimental", false); }
            set { ClientSection.SetValue("Experimental", value); }
        }

        public string DatevExportFolder
        {
            get { return ClientSection.GetValue("DatevExportFolder", string.Empty); }
            set { ClientSection.SetValue("DatevExportFolder", value); }
        }

        public string LexwareExportFolder
        {
            get { return ClientSection.GetValue("LexwareExportFolder", string.Empty); }
            set { ClientSection.SetValue("LexwareExportFolder", value); }
        }

        public string GfpImpulsExportFolder
        {
            get { return ClientSection.GetValue("GfpImpulsExportFolder", string.Empty); }
            set { ClientSection.SetValue("GfpImpulsExportFolder", value); }
        }

        public string SBSLohnPlusExportFolder
        {
            get { return ClientSection.GetValue("SBSLohnPlusExportFolder", string.Empty); }
            set { ClientSection.SetValue("SBSLohnPlusExportFolder", value); }
        }

        public string ReportsFolder
        {
            // Defaults to TellaLin\Reports under the common application-data folder shared by all
            // users.
            get { return ClientSection.GetValue("ReportsFolder", System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"TellaLin\Reports")); }
            set { ClientSection.SetValue("ReportsFolder", value); }
        }

        public TimeSpan InvocationTimeout
        {
            // Kept as a number of seconds, with five seconds when nothing is stored.
            get { return TimeSpan.FromSeconds(ClientSection.GetValue("InvocationTimeout", 5)); }
            set { ClientSection.SetValue("InvocationTimeout", value.TotalSeconds); }
        }

        public int MaxSearchResults
        {
            get { return ClientSection.GetValue("MaxSearchResults", 500); }
            set { ClientSection.SetValue("MaxSearchResults", value); }
        }

        public ProductLine ProductLine
        {
            // Has no key of its own: it is converted to and from ApplicationKey, so setting either
            // one changes the other.
            get => ApplicationKey.ToProductLine();
            set => ApplicationKey = value.ToApplicationKey();
        }

        private string Encrypt(string data)
        {
            // Opening the provider with the container parameters loads that container's key pair,
            // or creates one if the container holds none.
            using var provider = new RSACryptoServiceProvider(KeyContainer);
            try
            {
                // Keeps the key in the container after the provider is disposed, which Decrypt
                // relies on.
                provider.PersistKeyInCsp = true;
                var bytesToBeEncrypted = Encoder.GetBytes(data);
                // The true argument selects OAEP padding, and the ciphertext is stored as Base64.
                // On any failure the exception is logged and an empty string is returned, which
                // the Password setter then writes.
                return Convert.ToBase64String(provider.Encrypt(bytesToBeEncrypted, true).ToArray());
            }
            catch (Exception ex)
            {
                IoC.TechLogService.LogException(this.GetType(), ex);
            }
            return string.Empty;
        }

        private string Decrypt(string data)
        {
            using var provider = new RSACryptoServiceProvider(KeyContainer);
            try
            {
                // Text that is not Base64, or that this container's key cannot decrypt, throws;
                // the exception is logged and the Password getter returns an empty string.
                var bytesToBeDecrypted = Convert.FromBase64String(data);
                var plainText = provider.Decrypt(bytesToBeDecrypted, true);
                return Encoder.GetString(plainText);
            }
            catch (Exception ex)
            {
                IoC.TechLogService.LogException(this.GetType(), ex);
            }
            return string.Empty;
        }

        public void HideTipResource(TipResources resources)
        {
            // The key is Tip_ followed by the enum member name; a tip counts as visible until
            // HideTipResource writes false for it.
            var id = $"Tip_{resources}";
            this.ClientSection.SetValue(id, false);
        }

        public bool IsTipResourceVisible(TipResources resources)
        {
            var id = $"Tip_{resources}";
            return this.ClientSection.GetValue(id, true);
        }

        public ApplicationTheme? ApplicationTheme
        {
            get
            {
                // A missing or empty value gives null, and so does a name that does not parse. The
                // setter's empty string therefore reads back as null, while a set value is written
                // as its enum member name.
                var str = this.ClientSection.GetValue<string>("ApplicationTheme", null);

                if (string.IsNullOrEmpty(str))
                {
                    return null;
                }

                if (Enum.TryParse<ApplicationTheme>(str, out var result))
                {
                    return result;
                }
                else
                {
                    return default(ApplicationTheme?);
                }
            }
            set
            {
                this.ClientSection.SetValue(
                "ApplicationTheme",
                !value.HasValue ? string.Empty : value.ToString());
            }
        }

        public void SaveColumnDefinitions(
            TpAuthentication authentication,
            string tableName, IEnumerable<PersistedColumn> columns,
            int orderIndex)
        {
            // The section is named after the customer token and the user joined by an underscore,
            // so each user of each customer has separate layouts.
            string section = authentication.CustomerToken + @"_" + authentication.TpUser;
            if (columns == null || !columns.Any())
            {
                // With no columns only the index list is blanked. The order value and the
                // per-column keys stay in the file, but GetColumnDefinitions stops at the empty
                // list and never reads them.
                GridSection.SetValue(tableName + "_idx", string.Empty, section);
                return;
            }

            // Each table uses three kinds of keys: tableName_idx for the comma-separated indexes,
            // tableName_ord for the order index, and tableName_{index} for each column's text. For
            // a table Orders with columns 0, 2 and 5 these are Orders_idx holding 0,2,5, then
            // Orders_ord, Orders_0, Orders_2 and Orders_5.
            GridSection.SetValue(tableName + "_idx", string.Join(@",", columns.Select(c => c.Index)), section);

            GridSection.SetValue(tableName + "_ord", orderIndex, section);

            foreach (var column in columns)
            {
                GridSection.SetValue(string.Format("{0}_{1}", tableName, column.Index), column.ToString(), section);
            }
        }

        public System.Collections.Generic.IEnumerable<PersistedColumn> GetColumnDefinitions(
            TpAuthentication authentication,
            string tableName, out int orderIndex)
        {
            try
            {
                string section = authentication.CustomerToken + @"_" + authentication.TpUser;
                var indexes = GridSection.GetValue(tableName + "_idx", string.Empty, section);
                if (indexes == string.Empty)
                {
                    orderIndex = 0;
                    return new System.Collections.Generic.List<PersistedColumn>();
                }

                // Parsing is deferred until the loop. A non-numeric entry then throws inside the
                // try, and the catch logs it and returns no columns with an order index of zero.
                var asIndexes = indexes.Split(new[] { ',' }).Select(int.Parse);
                orderIndex = GridSection.GetValue(tableName + "_ord", 0, section);
                var columns = new System.Collections.Generic.List<PersistedColumn>();
                foreach (var i in asIndexes)
                {
                    // Columns for which PersistedColumn.Parse returns null are left out, and the
                    // rest keep the order of the index list.
                    var column = PersistedColumn.Parse(GridSection.GetValue(string.Format("{0}_{1}", tableName, i), string.Empty, section), i);
                    if (column != null)
                    {
                        columns.Add(column);
                    }
                }

                return columns;
            }
            catch (Exception e)
            {
                IoC.TechLogService.LogException(typeof(ClientRegistry), e);
                orderIndex = 0;
                return new PersistedColumn[0];
            }
        }
    }
}
