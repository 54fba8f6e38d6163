/*
 * Declares the holiday service contract. Country holiday definitions are read from or written to a
 * database through a TellaLinConnection, or kept as a default set. Holidays, weekends, countries
 * and their districts can be queried, and single dates can be checked.
 */
using System;
using System.Collections.Generic;
using TellaLin.Interfaces.Core;
using TellaLin.Dao.Exceptions;
using TellaLin.Dao;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.SearchCriterias;
using PrilaVia.Model.PublicHolidays;

namespace TellaLin.Interfaces.HolidayService
{
	/// <summary>
	/// Definition of holiday service interface
	/// </summary>
	public interface IHolidayService : ITellaLinService
	{
        #region HolidayDefinitions

        List<Country> GetHolidayDefinitionsFromDb(TellaLinConnection connection);
        List<Country> GetDefaultHolidayDefinitions();
        void SetHolidayDefinitionsToDb(TellaLinConnection connection, List<Country> countryVOCollection);
        void SetDefaultHolidayDefinitions(List<Country> countryVOCollection);

        #endregion

        #region SearchCriteria

        List<TimeEntry> SearchHolidays(TellaLinConnection connection, HolidaySearch search);
        /// <summary>
        /// Takes a user id rather than a country, so the answer is given per user for the one date.
        /// </summary>
        bool IsBankHoliday(TellaLinConnection connection, Guid userId, DateTime date);
        List<Country> GetCountryCollection(TellaLinConnection connection);
        List<District> GetDistrictCollection(TellaLinConnection connection, Guid countryId);
        
        #endregion

        #region Weekends

        /// <summary>
        /// Unlike the other queries this needs no connection, only a date range. Like
        /// SearchHolidays, it returns its days as TimeEntry items.
        /// </summary>
        List<TimeEntry> SearchWeekends(DateTime startRange, DateTime endRange);

        #endregion
    }
}
