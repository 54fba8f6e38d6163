/*
 * Picks the UI culture from the "Localization" section's Language value, defaulting to the current
 * UI culture, limits it to a specific German or English culture, and stores its name again
 * whenever Culture is set.
 */
using System;
using System.Globalization;
using System.Threading;

namespace TellaLin.Business.Client.Registry
{
    class RegLocalization : RegistryBase
    {
        private CultureInfo culture;

        public RegLocalization() : base("Localization")
        {
            ReadEntries();
        }

        protected void ReadEntries()
        {
            try
            {
                var lang = GetString("Language", Thread.CurrentThread.CurrentUICulture.Name);
                int i;
                // Language may hold a numeric culture identifier or a culture name. Anything not
                // German or English becomes en-GB, and neutral "de" or "en" widens to de-DE or
                // en-GB; e.g. "fr-FR" gives en-GB and "de" gives de-DE.
                culture = int.TryParse(lang, out i) ? new CultureInfo(i) : new CultureInfo(lang);
                if (culture.TwoLetterISOLanguageName != "de" && culture.TwoLetterISOLanguageName != "en")
                {
                    culture = new CultureInfo("en-GB");
                }
                if (culture.IsNeutralCulture)
                {
                    switch (culture.Name)
                    {
                        case "de":
                            culture = new CultureInfo("de-DE");
                            break;

                        case "en":
                            culture = new CultureInfo("en-GB");
                            break;

                        default:
                            culture = new CultureInfo("en-GB");
                            break;
                    }
                }
            }
            catch (ArgumentException)
            {
                // An unknown name or identifier makes CultureInfo throw an ArgumentException,
                // which falls back to de-DE.
                culture = new CultureInfo("de-DE");
            }
        }

        public CultureInfo Culture
        {
            get { return culture; }
            set
            {
                // No de/en filtering here; that happens only when ReadEntries runs on the next
                // construction.
                culture = value;
                SetString("Language", culture.Name);
            }
        }
    }
}
