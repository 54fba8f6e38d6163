/*
 * Carries search criteria for holidays: a country Id, a district Id, a user Id and a date range,
 * plus ready-made conditions that match District and Country records by Id.
 */
using System;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using TellaLin.Dao.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
	[Serializable]
	public class HolidaySearch : SearchCriteria, IHolidaySearch
	{
		/// <summary>
		/// A null country or district maps to Guid.Empty instead of throwing.
		/// </summary>
		public HolidaySearch(ICountry countryParam, IDistrict districtParam)
		{
			CountryId = countryParam != null ? countryParam.Id : Guid.Empty;
			DistrictId = districtParam != null ? districtParam.Id : Guid.Empty;
		}

		public HolidaySearch(Guid countryId, Guid districtId)
		{
			CountryId = countryId;
			DistrictId = districtId;
		}

		public HolidaySearch() {}

		public DateTime EndRange { get; set; }

		public DateTime StartRange { get; set; }

		/// <summary>
		/// A new condition is built on every read from the current DistrictId, so changing
		/// DistrictId later changes the next condition returned.
		/// </summary>
		public ICondition DistrictCondition
		{
			get
			{
				return new AndCondition(typeof (District), "Id", this.DistrictId);
			}
		}

		public ICondition CountryCondition
		{
			get
			{
				return new AndCondition(typeof (Country), "Id", this.CountryId);
			}
		}

		public Guid CountryId { get; set; }

		public Guid DistrictId { get; set; }

		public Guid UserId { get; set; }

		public override IValueObject CreateNewObject()
		{
			return new HolidaySearch();
		}
	}
}
