/*
 * Binds one holiday definition to a concrete year, so the holiday's date can be read later without
 * passing the year again.
 */
using System;

namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// Enthält ein offiziellen Feiertag/feste Tage mit einem definierten Jahr
	/// </summary>
	[Serializable]
	public class HolidayEntry
	{
		private OfficialHoliday officialHoliday = null;
		private int year = 0;

		public HolidayEntry(OfficialHoliday definedHoliday, int definedYear)
		{
			this.officialHoliday = definedHoliday;
			this.year = definedYear;
		}
		
		public OfficialHoliday OfficialHoliday
		{
			get { return officialHoliday; }
		}
		
		public int Year
		{
			get { return year; }
		}

		/// <summary>
		/// Delegates to the holiday's own GetDate with the stored year; a null holiday throws
		/// NullReferenceException here.
		/// </summary>
		public DateTime GetDate()
		{
			return this.OfficialHoliday.GetDate(this.Year);
		}
	}
}
