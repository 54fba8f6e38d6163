/*
 * Implements the holiday contract as one shared WCF instance. Each call first evaluates the
 * authentication into a connection and returns at once with the fault if that fails. The body then
 * runs through ServiceHelper.ExecuteSafeCall, whose result becomes the fault and whose first
 * delegate logs exceptions through TechLogService. Reading maps the stored countries to DTOs.
 * Saving merges the sent countries and regions into the stored holiday definitions by id and
 * writes the merged list back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.HolidayService.Dto;
using TellaLin.Core.Services.HolidayService.Mappings;
using PrilaVia.Model.PublicHolidays;
using TellaLin.Interfaces.HolidayService;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Core.Services
{
    /// <summary>
    /// One instance serves concurrent calls, so each method keeps its working data in locals and
    /// closures, not in fields.
    /// </summary>
    [ServiceBehavior(AddressFilterMode = AddressFilterMode.Any, ConcurrencyMode = ConcurrencyMode.Multiple, InstanceContextMode = InstanceContextMode.Single)]
    public class HolidayServiceImpl : BaseServiceImpl, HolidayService.IHolidayService
    {
        [ExcludeFromCodeCoverage]
        public HolidayServiceImpl() : this(null, null, null) { }

        /// <summary>
        /// Passes only the authentication, holiday and tech-log dependencies to the base
        /// constructor; every other position gets null.
        /// </summary>
        public HolidayServiceImpl(IInternalAuthentication internalAuthentication, IHolidayService holidayService, ITechLogService techLogService)
            : base(internalAuthentication, null, null, null, null, null, null, null, holidayService, null, null, null, null, null, null, null, null, null, null, techLogService, null, null) { }

        public List<CountryDto> GetCountries(out TpFault fault, TpAuthentication authentication)
        {
            // No right string is passed here, unlike SaveCountries, which requires
            // publicHolidays@manage.
            var connection = Authentication.Evaluate(authentication, out fault);
            if (fault != null)
                return null;

            // Assigned inside the closure, so it stays null when the safe call reports a fault,
            // and null is returned together with that fault.
            List<CountryDto> result = null;
            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(HolidayServiceImpl), exc), () =>
            {
                result = HolidayServiceBl.GetCountryCollection(connection).Select(c => c.ToCountryDto()).ToList();
            });
            return result;
        }

        /// <summary>
        /// Takes over names and regions of the sent countries onto the stored definitions; stored
        /// holidays stay, countries and regions not sent are removed.
        /// </summary>
        public void SaveCountries(out TpFault fault, TpAuthentication authentication, List<CountryDto> countries)
        {
            // Without the publicHolidays@manage right the fault is set and nothing is read or
            // written.
            var connection = Authentication.Evaluate(authentication, out fault, "publicHolidays@manage");
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(HolidayServiceImpl), exc), () =>
            {
                // Loads the full stored definitions, including holidays, so countries matched by
                // id keep their OfficialHolidays.
                var stored = HolidayServiceBl.GetHolidayDefinitionsFromDb(connection);
                var result = countries.Select(dto =>
                {
                    // Countries are matched by id. An id with no match creates a new stub with
                    // empty districts and holidays, and a Guid.Empty id is replaced with
                    // Guid.NewGuid(). A null countries list throws here, inside the safe call.
                    var country = stored.FirstOrDefault(c => c.Id == dto.Id)
                        ?? new CountryStub { Id = dto.Id == Guid.Empty ? Guid.NewGuid() : dto.Id, Districts = new List<IDistrict>(), OfficialHolidays = new List<IOfficialHoliday>() };
                    country.Name = dto.Name;
                    // ToList runs the projection before the assignment, so regions are matched
                    // against the country's old Districts. Stored districts that were not sent are
                    // dropped, and a null Regions list leaves the country with no districts.
                    country.Districts = (dto.Regions ?? new List<RegionDto>()).Select(region =>
                    {
                        // A matched district keeps its official holidays. A new one starts with an
                        // empty list and gets a fresh id when the region id is Guid.Empty.
                        var district = country.Districts.FirstOrDefault(d => d.Id == region.Id)
                            ?? new DistrictStub { Id = region.Id == Guid.Empty ? Guid.NewGuid() : region.Id, OfficialHolidays = new List<IOfficialHoliday>() };
                        district.Name = region.Name;
                        return district;
                    }).ToList();
                    return country;
                }).ToList();
                // Writes only the countries built from the request, in the order they were sent.
                HolidayServiceBl.SetHolidayDefinitionsToDb(connection, result);
            });
        }

        public virtual DateTime Sanity(out TpFault fault)
        {
            fault = null;
            // Needs no authentication and always sets a null fault; it returns TimeHelper's
            // current time converted to UTC.
            return TimeHelper.Now().ToUniversalTime();
        }
    }
}
