/*
 * Models a country as a district: it keeps the district's own holiday list and adds a list of
 * sub-districts and a culture string, and CreateNewObject yields an empty Country.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
	[Serializable, Table("PH_COUNTRY")]
	public class Country : District, ICountry
	{
		[PropertyName("DISTRICTS")]
		[BindPropertyTo(typeof(District))]
		public List<IDistrict> Districts
		{
			get => districts;
			set => districts = value;
		}

		[PropertyLength(5)]
		[PropertyName("CULTURE")]
		public string Culture
		{
			get => culture;
			set => culture = value;
		}

		public override IValueObject CreateNewObject()
		{
			return new Country();
		}

		/// <summary>
		/// Both fields start non-null, as an empty list and an empty string.
		/// </summary>
		private List<IDistrict> districts = new List<IDistrict>();
		private string culture = string.Empty;
	}
}
