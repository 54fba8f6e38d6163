using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// Stellt im Zusammenhang mit dem definierten Datum des eingebundenen FixHoliday und der gegebenen Wochentagsbeschreibung
	/// einen bestimmten Wochentag dar.
	/// </summary>
	[Serializable, Table("PH_WEEKDAYAFTERDATE")]
	public class WeekdayAfterDate : FixHoliday, IWeekdayAfterDate
	{
		[PropertyName("WEEKDAY")]
		public DayOfWeek WeekDay { get; set; }

		[PropertyName("REVERS")]
		public bool Reverse { get; set; }

		/// <summary>
		/// The fixed date itself counts when it already falls on WeekDay. Otherwise the search
		/// moves forward, or backward when Reverse is set. An invalid fixed date starts from today.
		/// </summary>
		public override DateTime GetDate(int year)
		{
			DateTime result = base.GetDate(year);
			if (this.Reverse)
			{
				// The loop runs at most six steps, since every weekday occurs within seven days.
				while (!WeekDay.Equals(result.DayOfWeek))
				{
					result = result.AddDays(-1);
				}
			}
			else
			{
				while (!WeekDay.Equals(result.DayOfWeek))
				{
					result = result.AddDays(1);
				}
			}
			return result;
		}

		public override IValueObject CreateNewObject()
		{
			return new WeekdayAfterDate();
		}
	}
}
