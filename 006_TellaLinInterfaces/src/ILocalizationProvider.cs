/*
 * Exposes the current culture as a settable property, lists the available languages and converts a
 * Language entry into its CultureInfo.
 */
using System.Collections.Generic;
using System.Globalization;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Interfaces.Core;

namespace TellaLin.Interfaces
{
    public interface ILocalizationProvider : ITellaLinService
    {
        CultureInfo CurrentCultureInfo { get; set; }
        List<Language> AvailableLanguages { get; }
        CultureInfo ConvertToCulture(Language language);
    }
}
