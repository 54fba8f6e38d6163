/*
 * Declares reading and writing public holiday definitions through text readers and writers. It
 * also loads holidays from an iCal stream for one year, country and region.
 */
using System.Collections.Generic;
using System.IO;
using TellaLin.Core.Services.HolidayService.Dto;
using TellaLin.ClientInterfaces.Core;

namespace TellaLin.ClientInterfaces.HolidayService
{
    public interface IClientHolidayService : ITellaLinService
    {
        IEnumerable<PublicHolidayDto> LoadHolidayDefinitions(StreamReader stream);

        void SaveHolidayDefinitions(StreamWriter stream, IEnumerable<PublicHolidayDto> holidays);

        IEnumerable<PublicHolidayDto> LoadHolidaysFromIcal(Stream stream, int year, CountryDto country, RegionDto region);
    }
}
