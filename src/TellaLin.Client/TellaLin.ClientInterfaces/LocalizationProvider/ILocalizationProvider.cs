/*
 * Declares the language list, the current culture, which can be read and set, and conversion from
 * an ILanguage to a CultureInfo.
 */
using System.Collections.Generic;
using System.Globalization;
using TellaLin.Dao.Localization;
using TellaLin.ClientInterfaces.Core;

namespace TellaLin.ClientInterfaces.LocalizationProvider
{
    public interface ILocalizationProvider : ITellaLinService
    {
        List<ILanguage> AvailableLanguages { get; }

        CultureInfo CurrentCultureInfo { get; set; }

        CultureInfo ConvertToCulture(ILanguage language);
    }
}
