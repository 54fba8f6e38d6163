using System.Collections.Generic;
using PrilaVia.Model.PublicHolidays;
using TellaLin.ClientInterfaces.Core;

namespace TellaLin.HolidayEditor
{
    /// <summary>
    /// The holiday editor's XML files: the default definitions under the startup path and any file the user picks.
    /// </summary>
    public interface IClientHolidayService : ITellaLinService
    {
        List<ICountry> GetDefaultHolidayDefinitions();

        void SetDefaultHolidayDefinitions(List<ICountry> countryVOCollection);

        List<ICountry> GetHolidayDefinitionsFromXml(string xmlFile);

        void SetHolidayDefinitionsToXml(string xmlFile, List<ICountry> countryVOCollection);
    }
}
