using System;
using PrilaVia.Data;

namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// Stellt einen bestimmten Wochentag dar, der unabhängig von einem Datum für jeden Bezirk automatisch ein Feiertag ist.
	/// </summary>
	[Serializable]
	public class Weekend : FixHoliday, IWeekend
	{
		/// <summary>
		/// Set only by the constructor that takes a date. After the parameterless constructor it
		/// stays Sunday, the default.
		/// </summary>
		private readonly DayOfWeek dayOfWeek;

		public Weekend()
		{}

		/// <summary>
		/// Valid only in that date's year, because both validity bounds are that year.
		/// </summary>
		public Weekend(DateTime date)
		{
			this.Day = date.Day;
			this.Month = date.Month;
			this.ValidSinceYear = date.Year;
			this.ValidUntilYear = date.Year;
			this.dayOfWeek = date.DayOfWeek;
		}

		public DayOfWeek DayOfWeek
		{
			get { return dayOfWeek; }
		}

		public override IValueObject CreateNewObject()
		{
			return new Weekend();
		}
	}
}
