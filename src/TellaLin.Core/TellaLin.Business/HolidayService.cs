/*
 * Reads and writes a tree of countries, their districts and official holidays through a mapper,
 * and turns that tree into calendar time entries for a date range. SavePublicHolidays loads the
 * stored tree and drops holidays that are missing from the incoming list. It then merges the list
 * into the tree by id or name and passes the result to SetHolidayDefinitionsToDb, which
 * deduplicates, clones into dao objects, deletes and saves inside one transaction. SearchHolidays
 * expands the holidays of a district and a country into TimeEntry objects, gives district dates
 * precedence, and for "en-GB" moves weekend holidays forward. IsBankHoliday and GetBankHolidays
 * resolve a user's country and district through SummaryService and call SearchHolidays through
 * Factory.HolidayService, not through this instance.
 */
#region using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Data.Util;
using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils;
using MoreLinq.Extensions;
using TellaLin.Business;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Holidays;
using TellaLin.Dao.Holidays.Mappings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.PublicHolidays;
using TellaLin.Interfaces.HolidayService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

#endregion

namespace TellaLin.Business
{
    #region HolidayService

    /// <summary>
    /// Manages countries, their districts and the official holidays defined for them.
    /// </summary>
    public class HolidayService : BusinessServiceBase, IHolidayService
    {
        #region Interfaces

        #region IHolidayService Members

        #region Basic Management

        /// <summary>
        /// Gets the holiday definitions from the database.
        /// </summary>
        /// <returns>The countries with their districts and holidays</returns>
        public List<ICountry> GetHolidayDefinitionsFromDb(ITellaLinConnection connection, Guid? countryId = null)
        {
            LogService.LogMethodInvocation(GetType(), "GetHolidayDefinitionsFromDb");

            using (var mapper = CreateMapper(connection))
            {
                // A null or Guid.Empty countryId selects every country; any other value filters on
                // Id. The List is filled inside the using block, so the rows are enumerated before
                // the mapper is disposed.
                return new List<ICountry>(
                    new ListAdapter<ICountry>(countryId != null && countryId != Guid.Empty
                        ? mapper.Select(typeof(Country), new AndCondition(typeof(Country), "Id", countryId.Value))
                        : mapper.Select(typeof(Country), null)));
            }
        }

        /// <summary>
        /// Saves the holiday definitions to the database.
        /// </summary>
        public void SetHolidayDefinitionsToDb(ITellaLinConnection connection, List<ICountry> countries, bool deleteNoneExisting = true)
        {
            LogService.LogMethodInvocation(GetType(), "SetHolidayDefinitionsToDb");

            // Runs on the caller's objects before cloning. Any holiday Id seen a second time
            // anywhere in the tree is replaced by a Copy(), and null holidays are dropped, so the
            // caller's OfficialHolidays lists are changed too.
            NormalizeTree(countries);

            // get a clone of the existing data. With the clone we will always return the new Definitions
            var sortedCountries = ObjectHelper.CloneCollection<Country, ICountry>(countries);
            // Turns the cloned countries and districts into dao types, which are the types the
            // mapper then deletes and saves.
            AdjustDaoObjects(sortedCountries);

            using (var mapper = CreateMapper(connection))
            using (var transaction = new Transaction(mapper))
            {
                // Anpassungen der Countries in der DB loeschen, wenn nicht mehr eingetragen
                if (sortedCountries.Count > 0 && deleteNoneExisting)
                {
                    var orCondition = new ConditionList();
                    foreach (var item in sortedCountries)
                        orCondition.Add(new OrCondition(typeof(Country), "Id", item.Id));

                    var notInCondition = new NotInCondition(typeof(Country), "Id", new SubSelect(typeof(Country), "Id", orCondition));
                    mapper.DeleteRecursive(typeof(Country), notInCondition);
                    transaction.Flush();
                }

                // Laender ohne Regionaussnahmen loeschen
                foreach (var country in sortedCountries.Where(c => c.Districts.Count == 0 && c.OfficialHolidays.Count == 0).ToList())
                {
                    mapper.DeleteRecursive(country);
                    transaction.Flush();
                    sortedCountries.RemoveAll(c => c.Id == country.Id);
                }

                if (sortedCountries.Any())
                {
                    foreach (var country in sortedCountries)
                    {
                        mapper.Save(country);
                        transaction.Flush();
                    }
                }

                // Deletes and saves are flushed one by one but take effect together only at this
                // commit; an exception before it skips the commit.
                transaction.Commit();
            }
        }
        #endregion

        #region Methods needed for TimeConnect

        /// <summary>
        /// Gets a collection of all holidays compliant with the search.
        /// </summary>
        /// <param name="search">The search.</param>
        public List<ITimeEntry> SearchHolidays(ITellaLinConnection connection, IHolidaySearch search)
        {
            LogService.LogMethodInvocation(GetType(), "SearchHolidays", search.StartRange, search.EndRange, search.CountryId, search.DistrictId);

            // Dates are read from the clone, while the UserId passed on to ConvertHolidays comes
            // from the original search.
            var clone = ObjectHelper.Clone<HolidaySearch, IHolidaySearch>(search);

            var holidayService = Factory.HolidayService;

            // An empty id loads nothing. LoadDistrict and LoadCountry reject Guid.Empty, so the
            // checks must stay before those calls.
            var district = (clone.DistrictId != Guid.Empty) ? holidayService.LoadDistrict(connection, clone.DistrictId) : null;
            var country = (clone.CountryId != Guid.Empty) ? holidayService.LoadCountry(connection, clone.CountryId) : null;

            var result = new List<ITimeEntry>();

            if (district != null)
                result.AddRange(ConvertHolidays(clone, district.OfficialHolidays, search.UserId));

            // own holidays need to be listed first to ensure that those will be shown and not the one from the main country
            if (country != null)
                result.AddRange(ConvertHolidays(clone, country.OfficialHolidays, search.UserId).ExceptBy(result, e => e.LogonDate));
            // The shift loop below walks the list in this sorted order, so an entry reached
            // earlier claims the next free day before a later one.
            result.Sort();

            // in case of "en-GB" check if the given holidays fall on a SAT or SUN and move them to the next free working day
            if (country != null && country.Culture == "en-GB")
            {
                for (int i = 0; i < result.Count; i++)
                {
                    ITimeEntry entry = result[i];

                    if (entry.LogonDate.DayOfWeek != DayOfWeek.Saturday && entry.LogonDate.DayOfWeek != DayOfWeek.Sunday)
                        continue;

                    // Steps one day at a time while the date is a weekend or another entry (a
                    // different Id) already holds it. A Saturday holiday goes to Sunday, then
                    // Monday, and to Tuesday if Monday is taken. No range check follows, so a
                    // shifted entry can carry a date after EndRange.
                    while (entry.LogonDate.DayOfWeek == DayOfWeek.Saturday ||
                           entry.LogonDate.DayOfWeek == DayOfWeek.Sunday ||
                           result.Find(match => match.LogonDate == entry.LogonDate && match.Id != entry.Id) != null)
                        entry.SetLogonDate(entry.LogonDate.AddDays(1));
                }
            }
            return result;
        }

        /// <summary>
        /// gets a true if a given date is a bank holiday for the given user
        /// </summary>
        public bool IsBankHoliday(ITellaLinConnection connection, Guid userId, DateTime date, out bool isHalfday)
        {
            IsNotEmptyGuid(userId, "UserId");
            IsNotNull(connection, "Connection");
            LogService.LogMethodInvocation(GetType(), "IsBankHoliday", date);

            Guid countryId, districtId;
            // The country and district are resolved for this exact date and are then used as the
            // search keys.
            Factory.SummaryService.GetCountryInformation(connection, userId, date, out countryId, out districtId);

            // The search covers the whole month and is then matched against date.Date. Because of
            // this, a weekend holiday that the en-GB rule moved to a weekday inside the month
            // counts on its new day.
            var search = new HolidaySearch(countryId, districtId)
            {
                StartRange = date.FirstDateInMonth(),
                EndRange = date.LastDateInMonth()
            };

            var result = Factory.HolidayService.SearchHolidays(connection, search).FirstOrDefault(e => e.LogonDate == date.Date);
            // A holiday counts as half a day only when DurationAsDay is exactly 0.5; any other
            // duration gives false.
            isHalfday = result != null && result.DurationAsDay == 0.5;
            return result != null;
        }

        /// <summary>
        /// gets all holidays for a given persons country in the given time period
        /// </summary>
        public List<ITimeEntry> GetBankHolidays(ITellaLinConnection connection, Guid userId, DateTime startDate, DateTime endDate)
        {
            LogService.LogMethodInvocation(GetType(), "GetBankHolidays", userId, startDate, endDate);

            startDate = startDate.Date;
            endDate = endDate.Date;

            var result = new List<ITimeEntry>();
            // Splits the range into month slices. The first slice starts at startDate and each
            // later one at the 1st of the month. For 15 Jan to 10 Mar the slices are 15–31 Jan,
            // all of Feb, and 1–10 Mar, and each slice looks up the user's country again.
            for (var startDateCopy = startDate; startDateCopy <= endDate; startDateCopy = startDateCopy.AddMonths(1).FirstDateInMonth())
            {
                var endDateCopy = startDateCopy.LastDateInMonth();
                // Clamps the last slice so it does not go past endDate.
                if (endDateCopy > endDate)
                    endDateCopy = endDate;

                Guid countryId;
                Guid districtId;
                Factory.SummaryService.GetCountryInformation(connection, userId, startDateCopy, out countryId, out districtId);

                var search = new HolidaySearch(countryId, districtId)
                {
                    StartRange = startDateCopy,
                    EndRange = endDateCopy,
                    UserId = userId
                };

                var entriesPerMonth = Factory.HolidayService.SearchHolidays(connection, search);

                result.AddRange(entriesPerMonth);
            }

            return result;
        }
        #endregion

        #region Backoffice Settings

        /// <summary>
        /// Gets the country collection.
        /// </summary>
        public List<ICountry> GetCountryCollection(ITellaLinConnection connection)
        {
            LogService.LogMethodInvocation(GetType(), "GetCountryCollection");

            var orderby = new OrderBy(typeof(Country), "Name", Ordering.Ascending);
            using (var mapper = CreateMapper(connection))
            {
                // Countries come back sorted by Name in ascending order.
                return new List<ICountry>(new ListAdapter<ICountry>(mapper.FlatSelect(typeof(Country), null, orderby)));
            }
        }

        /// <summary>
        /// Gets the district collection.
        /// </summary>
        /// <param name="countryId">The country id.</param>
        public List<IDistrict> GetDistrictCollection(ITellaLinConnection connection, Guid countryId)
        {
            LogService.LogMethodInvocation(GetType(), "GetDistrictCollection");

            var orderby = new OrderBy(typeof(District), "Name", Ordering.Ascending);
            // Guid.Empty gives no condition, so every district is returned. Otherwise only the
            // districts held in that country's Districts collection are returned.
            var condition = (countryId == Guid.Empty) ? null : new CollectionParentCondition(typeof(Country), "Districts", typeof(District), countryId);

            using (var mapper = CreateMapper(connection))
            {
                return new List<IDistrict>(new ListAdapter<IDistrict>(mapper.FlatSelect(typeof(District), condition, orderby)));
            }
        }

        /// <summary>
        /// Loads a region district.
        /// </summary>
        public IDistrict LoadDistrict(ITellaLinConnection connection, Guid districtId)
        {
            LogService.LogMethodInvocation(GetType(), "LoadDistrict", districtId);
            IsNotNull(connection, "Connection");
            IsNotEmptyGuid(districtId, "DistrictId");

            using (var mapper = CreateMapper(connection))
                return mapper.Load(typeof(District), districtId, 4) as District;
        }

        /// <summary>
        /// Loads a country (or main region).
        /// </summary>
        public ICountry LoadCountry(ITellaLinConnection connection, Guid countryId)
        {
            LogService.LogMethodInvocation(GetType(), "LoadCountry", countryId);
            IsNotNull(connection, "Connection");
            IsNotEmptyGuid(countryId, "CountryId");

            using (var mapper = CreateMapper(connection))
                return mapper.Load(typeof(Country), countryId, 4) as Country;
        }

        /// <summary>
        /// Saves well defined dtos in the database.
        /// </summary>
        public void SavePublicHolidays(ITellaLinConnection connection, Guid? countryId, int? year, IEnumerable<IPublicHoliday> publicHolidayDtos)
        {
            // The sequence is materialized once, because it is enumerated many times below.
            IList<IPublicHoliday> holidayDtos = publicHolidayDtos as IList<IPublicHoliday> ?? publicHolidayDtos.ToList();

            // A null or empty countryId loads every country and later enables deletion of
            // countries that are not listed.
            var mainCountryOperations = countryId == Guid.Empty || !countryId.HasValue;
            var countries = Factory.HolidayService.GetHolidayDefinitionsFromDb(connection, countryId);

            // Remove all holidays first that are in the year
            for (int i = 0; i < countries.Count; i++)
            {
                // A holiday is removed when its Id is absent from the DTOs and either no year is
                // given or it is valid for that year. With year 2024, a holiday valid only in 2023
                // stays even if no DTO names it. Districts follow the same rule below.
                countries[i].OfficialHolidays.RemoveAll(x => year.HasValue && x.IsValidFor(year.Value) && holidayDtos.All(ph => ph.Id != x.Id) || year == null && holidayDtos.All(ph => ph.Id != x.Id));
                for (int j = 0; j < countries[i].Districts.Count; j++)
                {
                    countries[i].Districts[j].OfficialHolidays.RemoveAll(x => year.HasValue && x.IsValidFor(year.Value) && holidayDtos.All(ph => ph.Id != x.Id) || year == null && holidayDtos.All(ph => ph.Id != x.Id));
                }
            }

            // Normalize countries, keep only the countries that are referenced by the public holiday list
            if (mainCountryOperations)
                countries = countries.Join(holidayDtos, c => c.Id, ph => ph.CountryId, (c, ph) => c).Distinct().ToList();

            // Add inserted/changed Holidaydtos to the database holidays
            foreach (var holidayDto in holidayDtos)
            {
                // For moveable days, a set ManuelSetDate that differs from Date replaces Date on
                // the DTO itself.
                if (holidayDto.PublicHolidayType == PublicHolidayType.MoveableDay)
                    holidayDto.Date = holidayDto.Date != holidayDto.ManuelSetDate && holidayDto.ManuelSetDate.IsNotNull() ? holidayDto.ManuelSetDate : holidayDto.Date;

                // Find or create the country entry. (always contains Districts)
                var country = countries.FirstOrDefault(hd => hd.Id == holidayDto.CountryId || hd.Name == holidayDto.Country);
                if (country == null)
                {
                    country = new CountryStub
                    {
                        Id = holidayDto.CountryId,
                        Name = holidayDto.Country,
                        Districts = new List<IDistrict>()
                    };
                    countries.Add(country);
                }
                else
                {
                    if (!string.IsNullOrEmpty(holidayDto.Country))
                        country.Name = holidayDto.Country;
                }

                // Determine the OfficialHolidays collection by validating the RegionId on the IPublicHoliday
                // If RegionId is not null there should be a suitable District or one will be created
                IDistrict district = null;
                // A null RegionId attaches the holiday to the country itself rather than to a
                // district.
                if (holidayDto.RegionId != null)
                {
                    // Finds or creates a District
                    district = country.Districts.FirstOrDefault(r => r.Id == holidayDto.RegionId || r.Name == holidayDto.Region);
                    if (district == null)
                    {
                        district = new DistrictStub
                        {
                            Id = holidayDto.RegionId.Value,
                            Name = holidayDto.Region
                        };
                        var districts = country.Districts;
                        districts.Add(district);
                        country.Districts = districts;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(holidayDto.Region)) 
                            district.Name = holidayDto.Region;
                    }
                }
                // A DTO with an empty Id adds no holiday, but it may still have created a country
                // or district above.
                if (holidayDto.Id != Guid.Empty)
                {
                    // Find or push news country or region OfficialHoliday (contained trough country and may be region)
                    var destObj = district ?? country;
                    // An existing holiday with the same Id is rebuilt from the DTO using the old
                    // object as the base. Otherwise the mapping is given null and a new holiday is
                    // appended.
                    IOfficialHoliday oh = destObj.OfficialHolidays.FirstOrDefault(oh1 => oh1.Id == holidayDto.Id);
                    if (oh == null)
                    {
                        // If nothing was found by this ICountry, we declare the IOfficialHoliday as new
                        destObj.OfficialHolidays.Add(PublicHolidayMapping.ToOfficialHoliday(holidayDto, null));
                    }
                    else
                    {
                        // In this case there is an official Holiday belonging to this object
                        int i = destObj.OfficialHolidays.IndexOf(oh);
                        destObj.OfficialHolidays[i] = PublicHolidayMapping.ToOfficialHoliday(holidayDto, destObj.OfficialHolidays[i]);
                    }
                }
            }

            // Removes duplicates caused by multiple registrations for one region 
            foreach (var country in countries)
            {
                // Keeps only districts that some DTO references by RegionId, once each. A district
                // with no DTO in this call is dropped from the tree that gets saved.
                country.Districts = country.Districts.Join(holidayDtos, d => (Guid?)d.Id, ph => ph.RegionId, (d, ph) => d).Distinct().ToList();
            }
            // mainCountryOperations doubles as deleteNoneExisting, so deletion of unlisted
            // countries happens only when no single country was targeted.
            Factory.HolidayService.SetHolidayDefinitionsToDb(connection, countries, mainCountryOperations);
        }

        /// <summary>
        /// Loads the public holidays.
        /// </summary>
        public IEnumerable<IPublicHoliday> LoadPublicHolidays(ITellaLinConnection connection, Guid? countryId = null, int? year = null)
        {
            var holidayDownTransfer = new List<IPublicHoliday>();
            IEnumerable<IPublicHoliday> result;

            foreach (var country in Factory.HolidayService.GetHolidayDefinitionsFromDb(connection, countryId))
            {
                // With no year, every holiday is returned and dated in the current year.
                // Country-level entries get an empty Region and a null RegionId, which
                // SavePublicHolidays reads back as country-level. AddRange enumerates the lazy
                // Select at once, before result is reassigned.
                result = country.OfficialHolidays.Where(oh => !year.HasValue || oh.IsValidFor(year.Value)).Select(oh =>
                {
                    var publicHoliday = PublicHolidayMapping.ToPublicHoliday(oh, year ?? TimeHelper.Today.Year);
                    publicHoliday.Country = country.Name;
                    publicHoliday.CountryId = country.Id;
                    publicHoliday.Region = string.Empty;
                    publicHoliday.RegionId = null;
                    return publicHoliday;
                });
                holidayDownTransfer.AddRange(result);
                foreach (var district in country.Districts)
                {
                    // District entries carry both the owning country's data and the district's
                    // name and Id.
                    result = district.OfficialHolidays.Where(oh => !year.HasValue || oh.IsValidFor(year.Value)).Select(oh =>
                    {
                        var publicHoliday = PublicHolidayMapping.ToPublicHoliday(oh, year ?? TimeHelper.Today.Year);
                        publicHoliday.Country = country.Name;
                        publicHoliday.CountryId = country.Id;
                        publicHoliday.Region = district.Name;
                        publicHoliday.RegionId = district.Id;
                        return publicHoliday;
                    });
                    holidayDownTransfer.AddRange(result);
                }
            }
            return holidayDownTransfer;
        }
        #endregion

        #endregion

        #endregion

        #region Implementation

        #region Method

        /// <summary>
        /// Converts the countries and their districts into dao objects.
        /// </summary>
        private void AdjustDaoObjects(List<Country> collection)
        {
            foreach (var country in collection)
            {
                country.ConvertAllToDaoObjects();
                // The districts are replaced by District clones, because the cast to District in
                // the next loop needs that concrete type.
                country.Districts = new List<IDistrict>(new ListAdapter<IDistrict>(ObjectHelper.CloneCollection<District, IDistrict>(country.Districts)));
                foreach (var district in country.Districts)
                    ((District)district).ConvertAllToDaoObjects();
            }
        }

        /// <summary>
        /// Convert the public holiday list to calendar entries
        /// </summary>
        private static IEnumerable<ITimeEntry> ConvertHolidays(IHolidaySearch search, List<IOfficialHoliday> holidayList, Guid userId)
        {
            var result = new List<ITimeEntry>();

            var fullList = new List<ITimeEntry>();
            // Expands every calendar year the range touches and then filters by date. For 20 Dec
            // 2023 to 10 Jan 2024, holidays of both years are built and only those inside the
            // range are kept.
            for (int year = search.StartRange.Date.Year; year <= search.EndRange.Date.Year; year++)
                fullList.AddRange(GetHolidayEntriesInYear(holidayList, year, userId));

            foreach (var entry in fullList)
            {
                if (entry.LogonDate >= search.StartRange.Date && entry.LogonDate <= search.EndRange.Date)
                    result.Add(entry);
            }

            return result;
        }

        private static List<ITimeEntry> GetHolidayEntriesInYear(List<IOfficialHoliday> list, int year, Guid userId)
        {
            var result = new List<ITimeEntry>();
            foreach (var holiday in list)
            {
                // Null holidays and holidays not valid for the year are skipped. Each remaining
                // one becomes a TimeEntry for that year, shown as red text on a white background.
                if (holiday != null && holiday.IsValidFor(year))
                {
                    var entry = new TimeEntry(holiday, year)
                    {
                        TextColor = Color.Red.ToArgb(),
                        BackgroundColor = Color.White.ToArgb(),
                        UserId = userId
                    };

                    result.Add(entry);
                }
            }
            return result;
        }

        private static void NormalizeTree(List<ICountry> list)
        {
            // One list of seen Ids is shared across the whole tree, so a duplicate Id in another
            // country or district is also copied rather than reused.
            List<Guid> distinctHolidays = new List<Guid>();

            // The delegate is declared as null first so that the anonymous method can call itself
            // recursively.
            NormalizeTreeDelegate normalizeTree = null;

            normalizeTree = delegate (IDistrict district)
            {
                // When the node is a country, its districts are handled before its own holidays.
                // If a district and its country share a holiday Id, the district keeps the
                // original and the country gets the Copy().
                var country = district as ICountry;
                if (country != null)
                {
                    foreach (var dist in country.Districts)
                        normalizeTree(dist);
                }

                using (var enu = district.OfficialHolidays.GetEnumerator())
                {
                    List<IOfficialHoliday> holidays = new List<IOfficialHoliday>();

                    while (enu.MoveNext())
                    {
                        var holiday = enu.Current;
                        if (holiday == null)
                            continue;

                        if (distinctHolidays.Contains(holiday.Id))
                            holidays.Add(holiday.Copy());
                        else
                        {
                            holidays.Add(holiday);
                            distinctHolidays.Add(holiday.Id);
                        }
                    }

                    // The rebuilt list replaces the old one without its null entries.
                    district.OfficialHolidays = holidays;
                }
            };

            foreach (var country in list)
                normalizeTree(country);
        }

        #endregion

        #region Delegates

        /// <summary>
        /// A named delegate type is declared because the recursive anonymous method in
        /// NormalizeTree needs a delegate type to call itself.
        /// </summary>
        private delegate void NormalizeTreeDelegate(IDistrict district);
        #endregion

        #endregion
    }
    #endregion
}
