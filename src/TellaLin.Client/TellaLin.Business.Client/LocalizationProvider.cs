/*
 * Supplies the client's language settings. It binds itself as the singleton ILocalizationProvider,
 * reads and writes the current culture through RegLocalization, and offers a fixed list of two
 * languages. It also turns a language's numeric Code into a CultureInfo.
 */
namespace TellaLin.Business.Client
{
    #region

    using System.Collections.Generic;
    using System.Globalization;

    using TellaLin.Business.Client.Localization;
    using TellaLin.Business.Client.Registry;
    using TellaLin.ClientInterfaces.LocalizationProvider;
    using TellaLin.Dao.Localization;
    using TellaLin.ClientInterfaces.Core;

    using PrilaVia.Utils.IoC;
    using PrilaVia.Utils.Mapping;

    #endregion

    /// <summary>
    /// The localization provider.
    /// </summary>
    public class LocalizationProvider : ClientServiceBase, ILocalizationProvider, ITellaLinService
    {
        /// <summary>
        /// The init binding.
        /// </summary>
        public static void InitBinding()
        {
            // Binds only when Mapper.TryRegister returns true for this type's full name; otherwise
            // the method returns and the kernel is left untouched.
            if (!Mapper.TryRegister(typeof(LocalizationProvider).FullName))
            {
                return;
            }
            IoC.Kernel.Bind<ILocalizationProvider>().To(typeof(LocalizationProvider)).InSingletonScope();
        }

        /// <summary>
        /// Gets or sets the current culture info.
        /// </summary>
        public CultureInfo CurrentCultureInfo
        {
            get
            {
                // A fresh RegLocalization is created on every get and set, so this provider keeps
                // no culture of its own between calls.
                return new RegLocalization().Culture;
            } 
            set => new RegLocalization().Culture = value;
        }

        /// <summary>
        /// Gets the available languages.
        /// </summary>
        public List<ILanguage> AvailableLanguages
        {
            get
            {
                // A new list is built on each read, English first and German second, so a caller
                // may change the returned list without affecting later reads.
                List<ILanguage> result = new List<ILanguage>();
                var english = new Language()
                {
                    Code = 9,
                    Id = System.Guid.Parse("289378af-e4b3-4aa2-beab-3a99e3124604"),
                    Identifier = "en-GB",
                    Name = "English"
                };

                var deutsch = new Language()
                {
                    Code = 7,
                    Id = System.Guid.Parse("7e08d7c6-020f-4ad4-ad61-ab72bae3faf7"),
                    Identifier = "de-DE",
                    Name = "Deutsch / German"
                };

                result.Add(english);
                result.Add(deutsch);

                return result;
            }
        }

        /// <summary>
        /// The convert to culture.
        /// </summary>
        /// <param name="language">
        /// The language.
        /// </param>
        /// <returns>
        /// The <see cref="CultureInfo"/>.
        /// </returns>
        public CultureInfo ConvertToCulture(ILanguage language)
        {
            // Code is used as a Windows LCID, so the English entry (9) yields the neutral "en"
            // culture rather than "en-GB", and German (7) yields "de"; a null language throws
            // NullReferenceException.
            return new CultureInfo(language.Code);
        }
    }
}
