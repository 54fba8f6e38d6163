/*
 * Holds a country id, a district id and a date range for looking up public holidays, and exposes
 * Id conditions for the country and district plus a key that identifies the search.
 */
using System;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Model.PublicHolidays;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.SearchCriterias
{


	public class HolidaySearch : SearchCriteria
	{

		/// <summary>
		/// Set only by the constructors; the parameterless one leaves both as Guid.Empty, and a
		/// null Country or District argument also gives Guid.Empty.
		/// </summary>
		readonly Guid country = Guid.Empty;
		readonly Guid district = Guid.Empty;

		public string CacheKey
		{
			// Searches with equal ids, dates and ordering produce the same string; the dates are
			// formatted with the current culture.
			get { return string.Format("{0} - {1} : {2} - {3} / {4}", country, district, startRange, endRange, orderBy);}
		}

		public HolidaySearch(Country countryParam, District districtParam)
		{
			country = countryParam != null ? (Guid)countryParam.Id : Guid.Empty;
			district = districtParam != null ? (Guid)districtParam.Id : Guid.Empty;
		}

		public HolidaySearch(Guid countryId, Guid districtId)
		{
			country = countryId;
			district = districtId;
		}

		public HolidaySearch()
		{
		}

		private OrderBy orderBy;


		public DateTime EndRange
		{
			get { return endRange; }
			set { endRange = value; }
		}

		public DateTime StartRange
		{
			get { return startRange; }
			set { startRange = value; }
		}

		private DateTime endRange;

		private DateTime startRange;

		#region overrides

		public ICondition DistrictCondition
		{
			// Built anew on each read from the district id, Guid.Empty included.
			get { return new AndCondition(typeof (District), "Id", district); }
		}

		public ICondition CountryCondition
		{
			get { return new AndCondition(typeof(Country), "Id", country); }
		}

		public override IValueObject CreateNewObject()
		{
			return new HolidaySearch();
		}

		#endregion
	}
}
