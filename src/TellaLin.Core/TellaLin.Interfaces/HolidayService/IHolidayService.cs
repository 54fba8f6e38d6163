/*
 * Declares the holiday contract. It covers holiday definitions per country, read from and written
 * to the database; holiday searches and per-user bank holiday checks; country and district
 * lookups; and public holidays stored per country and year. Public holidays use IPublicHoliday
 * from PrilaVia.Model.PublicHolidays, while definitions travel as ICountry lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using PrilaVia.Model.PublicHolidays;
using TellaLin.Dao.Holidays;
using TellaLin.Dao.Holidays.Mappings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.PublicHolidays;
using TellaLin.Interfaces.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.HolidayService
{
    public interface IHolidayService : ITellaLinService
    {
        List<ICountry> GetHolidayDefinitionsFromDb(ITellaLinConnection connection, Guid? countryId = null);
        /// <summary>
        /// deleteNoneExisting defaults to true, so a call that omits it passes true.
        /// </summary>
        void SetHolidayDefinitionsToDb(ITellaLinConnection connection, List<ICountry> countryVOCollection, bool deleteNoneExisting = true);
        List<ITimeEntry> SearchHolidays(ITellaLinConnection connection, IHolidaySearch search);
        /// <summary>
        /// isHalfday is an out parameter, so it is assigned on every normal return, even when the
        /// result is false.
        /// </summary>
        bool IsBankHoliday(ITellaLinConnection connection, Guid userId, DateTime date, out bool isHalfday);
        List<ITimeEntry> GetBankHolidays(ITellaLinConnection connection, Guid userId, DateTime startDate, DateTime endDate);
        List<ICountry> GetCountryCollection(ITellaLinConnection connection);
        /// <summary>
        /// countryId = default means Guid.Empty when omitted, whereas the other country filters use
        /// a nullable Guid? that defaults to null.
        /// </summary>
        List<IDistrict> GetDistrictCollection(ITellaLinConnection connection, Guid countryId = default);
        IDistrict LoadDistrict(ITellaLinConnection connection, Guid districtId);
        ICountry LoadCountry(ITellaLinConnection connection, Guid countryId);
        /// <summary>
        /// countryId and year are nullable here and have no default, so callers must pass them,
        /// even if only as null.
        /// </summary>
        void SavePublicHolidays(ITellaLinConnection connection, Guid? countryId, int? year, IEnumerable<IPublicHoliday> publicHolidayDtos);
        IEnumerable<IPublicHoliday> LoadPublicHolidays(ITellaLinConnection connection, Guid? countryId = null, int? year = null);
    }
}
