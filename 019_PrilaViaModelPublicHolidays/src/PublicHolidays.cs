/*
 * Models public holidays whose date for any given year is computed on demand, plus the districts
 * and countries that group them. An abstract base holds a name and an optional inclusive year
 * range. Subclasses work out the date in one of four ways: from a computed Easter Sunday plus a
 * fixed day offset, from a fixed day and month, from the n-th weekday counted from a month's start
 * or end, or by counting weekdays forward or backward from another holiday. A holiday entry pairs
 * a holiday with a year and resolves the date each time it is asked.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PrilaVia.Data;
using PrilaVia;
namespace PrilaVia.Model.PublicHolidays
{
	[Serializable]
	public abstract class OfficialHoliday: ValueObject
	{
		private System.String name;
		[PropertyName("Name")]
		public System.String Name
		{
			get { return name; }
			set { name = value; }
		}
		private System.Nullable<int> validSinceYear;
		public System.Nullable<int> ValidSinceYear
		{
			get { return validSinceYear; }
			set { validSinceYear = value; }
		}
		private System.Nullable<int> validUntilYear;
		public System.Nullable<int> ValidUntilYear
		{
			get { return validUntilYear; }
			set { validUntilYear = value; }
		}
		public abstract DateTime GetDate(int year);
		public OfficialHoliday Copy()
		{
			// MemberwiseClone makes a shallow copy, so reference fields are shared with the
			// source. IsNew and Id are reset so the copy does not carry the original's identity.
			OfficialHoliday o = (OfficialHoliday)this.MemberwiseClone();
			o.IsNew = true;
			o.Id = Guid.NewGuid();
			return o;
		}
		public override string ToString()
		{
			return this.name + " (" + this.GetType().Name + ")";
		}
		[Ignore()]
		public string ValidationInformation
		{
			get
			{
				// Gives an empty string when neither bound is set. With only a lower bound of 2000
				// it gives ">= 2000"; with both 2000 and 2010 it gives "2000 - 2010".
				string s = "";
				if (validSinceYear != null && validUntilYear == null)
					s = ">= " + validSinceYear.Value;
				if (validSinceYear == null && validUntilYear != null)
					s = "<= " + validUntilYear.Value;
				if (validSinceYear != null && validUntilYear != null)
					s = validSinceYear.Value + " - " + validUntilYear.Value;
				return s;
			}
		}
		/// <summary>
		/// Both bounds are inclusive. With a range of 2000–2010, the year 2010 is valid and 2011 is
		/// not. If the lower bound is above the upper bound, no year passes.
		/// </summary>
		public bool IsValidFor(int year)
		{
			if (validSinceYear == null && validUntilYear == null)
				return true;
			bool v = true;
			if (validSinceYear != null)
				v &= year >= validSinceYear.Value;
			if (validUntilYear != null)
				v &= year <= validUntilYear.Value;
			return v;
		}
	}
	#region Ostern

	#region Ostersonntag
	[Table("PH_EasterDay")]
	[Serializable]
	public class EasterDay: OfficialHoliday, ICreateObject
	{
		public override DateTime GetDate(int year)
		{
			// Gauss's Easter formula for the Gregorian calendar, with its fixed constants 24 and 5
			// for the years 1900–2099. For 2024: m=10, n=0, e=1, d=4, h=5, so dz=31 and r=3, which
			// gives 31 March.
			int m, n, e, d, h, dz;
			int r;

			m = year % 19;
			n = year % 4;
			e = year % 7;
			d = (19 * m + 24) % 30;
			h = (2 * n + 4 * e + 6 * d + 5) % 7;

			dz = 22 + d + h;
			r = 3;
			// Past 31 March the result rolls into April. For 2025: d=23 and h=6 give dz=51, so the
			// date becomes April 23+6−9 = 20.
			if (dz > 31)
			{
				dz = d + h - 9;
				r = 4;
			}
			// These are the formula's two exception cases. They turn 26 April into 19 April, and
			// turn 25 April into 18 April under the stated d, h and m conditions.
			if (dz == 26 && r == 4)
				dz = 19;
			if (dz == 25 && r == 4 && d == 28 && h == 6 && m > 10)
				dz = 18;
			return new DateTime(year, r, dz);
		}
		#region ICreateObject Members

		public virtual IValueObject CreateNewObject()
		{
			return new EasterDay();
		}

		#endregion
	}	
	#endregion

	#region Christi Himmelfahrt
	[Table("PH_Ascension")]
	[Serializable]
	public class Ascension: EasterDay
	{
		public override DateTime GetDate(int iJahr)
		{
			return base.GetDate(iJahr).AddDays(39);
		}

		#region ICreateObject Members

		/// <summary>
		/// The override is needed because the inherited version would create a plain EasterDay
		/// instead of this subtype.
		/// </summary>
		public override IValueObject CreateNewObject() {
			return new Ascension();
		}

		#endregion
	}
	#endregion

	#region Aschermittwoch
	[Table("PH_AshWednesday")]
	[Serializable]
	public class AshWednesday: EasterDay
	{
		public override DateTime GetDate(int iJahr)
		{
			return base.GetDate(iJahr).AddDays(-46);
		}

		#region ICreateObject Members

		public override IValueObject CreateNewObject() {
			return new AshWednesday();
		}

		#endregion
	}
	#endregion

	#region Fronleichnam
	[Table("PH_CorpusChristi")]
	[Serializable]
	public class CorpusChristi: EasterDay
	{
		public override DateTime GetDate(int year)
		{
			return base.GetDate(year).AddDays(60);
		}

		#region ICreateObject Members

		public override IValueObject CreateNewObject() {
			return new CorpusChristi();
		}

		#endregion
	}
	#endregion

	#region Karfreitag
	[Table("PH_GoodFriday")]
	[Serializable]
	public class GoodFriday: EasterDay
	{
		public override DateTime GetDate(int iJahr)
		{
			return base.GetDate(iJahr).AddDays(-2);
		}

		#region ICreateObject Members

		public override IValueObject CreateNewObject() {
			return new GoodFriday();
		}

		#endregion
	}
	#endregion

	#region Ostermontag
	[Table("PH_EasterMonday")]
	[Serializable]
	public class EasterMonday: EasterDay
	{
		public override DateTime GetDate(int year)
		{
			return base.GetDate(year).AddDays(1);
		}

		#region ICreateObject Members

		public override IValueObject CreateNewObject() {
			return new EasterMonday();
		}

		#endregion
	}
	#endregion

	#region Pfingstsonntag
	[Table("PH_Pentecost")]
	[Serializable]
	public class Pentecost: EasterDay
	{
		public override DateTime GetDate(int year)
		{
			return base.GetDate(year).AddDays(50);
		}

		#region ICreateObject Members

		public override IValueObject CreateNewObject() {
			return new Pentecost();
		}

		#endregion
	}
	#endregion

	#region Rosenmontag
	[Table("PH_ShroveTuesday")]
	[Serializable]
	public class ShroveTuesday: AshWednesday
	{
		public override DateTime GetDate(int year)
		{
			// The date is computed through AshWednesday, so the total offset is Easter Sunday
			// minus 47 days.
			return base.GetDate(year).AddDays(-1);
		}

		#region ICreateObject Members

		public override IValueObject CreateNewObject() {
			return new ShroveTuesday();
		}

		#endregion
	}
	#endregion

	#endregion

	#region Numbered
	[Serializable]
	public abstract class NumberedHoliday : OfficialHoliday
	{
		/// <summary>
		/// Revers counts occurrences backward from the end instead of forward. Number is 1-based: 1
		/// means the first match.
		/// </summary>
		private bool revers = false;
		[PropertyName("Revers")]
		public bool Revers
		{
			get { return revers; }
			set { revers = value; }
		}

		private int number = 1;
		[PropertyName("Number")]
		public int Number
		{
			get { return number; }
			set { number = value; }
		}
	}

	#region Weekday

	[Table("PH_NumberedWeekday")]
	[Serializable]
	public class NumberedWeekday : NumberedHoliday, ICreateObject
	{
		private int month = 1;

		private DayOfWeek weekDay;
		[PropertyName("WeekDay")]
		public int WeekDay
		{
			get { return (int)weekDay; }
			set { weekDay = (DayOfWeek)value; }
		}
		[PropertyName("Month")]
		public int Month
		{
			get { return month; }
			set { month = value; }
		}

		public NumberedWeekday()
		{
			this.Month = 1;
		}

		public override DateTime GetDate(int year)
		{
			DateTime _date;

			try {
				_date = new DateTime(year, month, 1);
			}
			catch (ArgumentOutOfRangeException) {
				// An invalid Month falls back to the current month of the system clock.
				_date = new DateTime(year, DateTime.Now.Month, 1);
			}

			if (!Revers)
			{
				// Each pass moves to the next matching weekday and then steps one day past it,
				// unless this is the last pass. Example: third Monday of May 2024 starts at 1 May
				// (a Wednesday), reaches 6, 13 and finally 20 May. A Number of 0 or below skips
				// the loop and returns the 1st.
				for (int intCount = 0; intCount < Number; intCount++)
				{
					while (_date.DayOfWeek != weekDay)
						_date = _date.AddDays(1);
					if (intCount + 1 < Number)
						_date = _date.AddDays(1);
				}
			}
			else
			{
				// Adding one month and subtracting one day gives the last day of the month. The
				// count then moves backward from there.
				_date = _date.AddMonths(1);
				_date = _date.AddDays(-1);
				for (int intCount = 0; intCount < Number; intCount++)
				{
					while (_date.DayOfWeek != weekDay)
						_date = _date.AddDays(-1);
					if (intCount + 1 < Number)
						_date = _date.AddDays(-1);
				}
			}
			return _date;
		}

		#region ICreateObject Members

		public IValueObject CreateNewObject()
		{
			return new NumberedWeekday();
		}

		#endregion
	}
	#endregion

	#endregion

	#region FixHoliday
	[Table("PH_FixHoliday")]
	[Serializable]
	public class FixHoliday : OfficialHoliday, ICreateObject
	{
		private int day;
		[PropertyName("Day")]
		public int Day
		{
			get { return day; }
			set { day = value; }
		}

		private int month;
		[PropertyName("Month")]
		public int Month
		{
			get { return month; }
			set { month = value; }
		}

		public override DateTime GetDate(int year)
		{
			// Impossible dates, such as 29 February in a non-leap year or the default day and
			// month of 0, fall back to today's date instead of throwing.
			try {
				return new DateTime(year, month, day);
			}
			catch (ArgumentOutOfRangeException) {
			}
			return DateTime.Today;
		}

		#region ICreateObject Members

		public virtual IValueObject CreateNewObject() {
			return new FixHoliday();
		}


		#endregion
	}
	#endregion

	#region Weildtag
	[Table("PH_WeekdayAfterDate")]
	[Serializable]
	public class WeekdayAfterDate : FixHoliday
	{

		private DayOfWeek weekDay;
		[PropertyName("WeekDay")]
		public int WeekDay
		{
			get { return (int)weekDay; }
			set { weekDay = (DayOfWeek)value; }
		}


		public override DateTime GetDate(int year)
		{
			// If the fixed date already falls on WeekDay it is returned as is. Otherwise the first
			// later match, at most six days on, is returned. Example: 1 November 2024 is a Friday,
			// so asking for Sunday gives 3 November.
			DateTime _date = base.GetDate(year);
			while (_date.DayOfWeek != weekDay)
				_date = _date.AddDays(1);
			return _date;
		}

		#region ICreateObject Members

		public override IValueObject CreateNewObject() {
			return new WeekdayAfterDate();
		}

		#endregion
	}
	#endregion

	#region Weekday after holiday
	[Table("PH_WeekdayAfterHoliday")]
	[Serializable]
	public class WeekdayAfterHoliday : NumberedHoliday, ICreateObject
	{
		/// <summary>
		/// Defaults to EasterDay so a new instance can compute a date before any reference is
		/// assigned. The reference can itself be any holiday subtype, so dates may chain through
		/// several GetDate calls.
		/// </summary>
		private OfficialHoliday reference = new EasterDay();
		[XmlIgnore]
		[PropertyName("Reference")]
		[GeneralLink()]
		public OfficialHoliday Reference
		{
			get { return reference; }
			set { reference = value; }
		}

		private DayOfWeek weekDay;
		[PropertyName("WeekDay")]
		public int WeekDay
		{
			get { return (int)weekDay; }
			set { weekDay = (DayOfWeek)value; }
		}

		public override DateTime GetDate(int year)
		{
			if (reference == null)
				return DateTime.Today;

			DateTime _date = reference.GetDate(year);
			// The first step away from the reference means the reference's own day never counts as
			// a match. Example: with Easter 2024 (Sunday, 31 March) as the reference and Sunday
			// with Number 1, the result is 7 April, or 24 March when Revers is set.
			_date = _date.AddDays(this.Revers ? -1 : 1);

			// Works like the month counting in NumberedWeekday, but the direction set by Revers
			// applies to every step.
			for (int intCount = 0; intCount < Number; intCount++)
			{
				while (_date.DayOfWeek != weekDay)
					_date = _date.AddDays(this.Revers ? -1 : 1);
				if (intCount + 1 < Number)
					_date = _date.AddDays(this.Revers ? -1 : 1);
			}
			return _date;
		}

		#region ICreateObject Members

		public IValueObject CreateNewObject() {
			return new WeekdayAfterHoliday();
		}

		#endregion
	}
	#endregion

	#region Weekend
	[Serializable]
	public class Weekend : FixHoliday
	{
		/// <summary>
		/// Leaves Day and Month at 0, so GetDate on such an instance returns today's date.
		/// </summary>
		public Weekend()
		{

		}

		/// <summary>
		/// Pins the entry to one date by setting both validity bounds to that date's year. It also
		/// records the weekday, which cannot be changed later.
		/// </summary>
		public Weekend(DateTime date)
		{
			this.Day = date.Day;
			this.Month = date.Month;
			this.ValidSinceYear = ValidUntilYear = date.Year;
			this.dayOfWeek = date.DayOfWeek;
		}

		private System.DayOfWeek dayOfWeek;
		public System.DayOfWeek DayOfWeek
		{
			get { return dayOfWeek; }
		}

		#region ICreateObject Members

		public override IValueObject CreateNewObject()
		{
			return new Weekend();
		}

		#endregion
	}
	#endregion

	#region Holiday Entry
	[Serializable]
	public class HolidayEntry
	{
		private OfficialHoliday officialHoliday;
		private int year;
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
		/// Computed on every call and never cached, so later changes to the holiday show up in the
		/// result.
		/// </summary>
		public DateTime GetDate()
		{
			return this.OfficialHoliday.GetDate(this.Year);
		}
	}
	#endregion

	#region Country
	[Table("PH_Country")]
	[Serializable]
	public class Country : District
	{
		/// <summary>
		/// Country inherits Name and OfficialHolidays from District, so it holds its own holidays
		/// alongside its sub-districts.
		/// </summary>
		private List<District> districts;
		[PropertyName("Districts")]
		public List<District> Districts
		{
			// Created lazily, so the getter never returns null, even after null has been assigned
			// through the setter.
			get
			{
				if (this.districts == null)
				{
					this.districts = new List<District>();
				}
				return this.districts;
			}
			set { this.districts = value; }
		}
		/// <summary>
		/// Starts as an empty string rather than null. It carries a length attribute of 5.
		/// </summary>
		private string culture = string.Empty;
		[PropertyLength(5)]
		public string Culture
		{
			get { return this.culture; }
			set { this.culture = value; }
		}

		public override IValueObject CreateNewObject() {
			return new Country();
		}
	}
	#endregion

	#region District
	[Table("PH_District")]
	[Serializable]
	public class District : ValueObject, ICreateObject
	{
		private string name;
		[PropertyName("Name")]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		private List<OfficialHoliday> officialHolidays;
		[PropertyName("OfficialHolidays")]
		[GeneralLink(typeof(OfficialHoliday))]
		public List<OfficialHoliday> OfficialHolidays
		{
			get
			{
				// Created on first access, so callers can add holidays without checking for null
				// first.
				if (this.officialHolidays == null)
				{
					this.officialHolidays = new List<OfficialHoliday>();
				}
				return this.officialHolidays;
			}
			set
			{
				officialHolidays = value;
			}
		}

		public override string ToString()
		{
			// Returns null when no name has been set.
			return this.name;
		}
		
		#region ICreateObject Members

		public virtual IValueObject CreateNewObject()
		{
			return new District();
		}

		#endregion
	}
	#endregion
}
