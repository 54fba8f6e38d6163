/*
 * Finds the Nth given weekday of a month, counted from the month's first day or, with Reverse,
 * from its last day.
 */
using System;
using PrilaVia.Data;
using PrilaVia.Utils;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
	[Serializable, Table("PH_NUMBEREDWEEKDAY")]
	public class NumberedWeekday : NumberedHoliday, ICreateObject, INumberedWeekday
	{
		[PropertyName("WEEKDAY")]
		public DayOfWeek WeekDay { get; set; }

		[PropertyName("MONTH")]
		public int Month { get; set; }

		public NumberedWeekday()
		{
			Month = 1;
		}

		public override DateTime GetDate(int year)
		{
			DateTime date;
			try
			{
				// An invalid Month falls back to the current month of the same year.
				date = new DateTime(year, Month, 1);
			}
			catch(ArgumentOutOfRangeException)
			{
				date = new DateTime(year, TimeHelper.Now().Month, 1);
			}

			// Example for May 2024, Monday, Number 2: 1 May is a Wednesday, so the first match is
			// 6 May; the search steps to 7 May, and the second match is 13 May. With Number 0 the
			// loop is skipped and the result is the starting day.
			if (!Reverse)
			{
				for (int i = 0; i < this.Number; i++)
				{
					while (date.DayOfWeek != WeekDay)
					{
						date = date.AddDays(1);
					}

					if (i + 1 < this.Number)
					{
						date = date.AddDays(1);
					}
				}
			}
			else
			{
				// Moves to the last day of the month. With Reverse, Monday and Number 1 in May
				// 2024, the walk goes from Friday 31 May back to 27 May.
				date = date.AddMonths(1);
				date = date.AddDays(-1);
				for (int i = 0; i < this.Number; i++)
				{
					while (date.DayOfWeek != WeekDay)
					{
						date = date.AddDays(-1);
					}

					if (i + 1 < this.Number)
					{
						date = date.AddDays(-1);
					}
				}
			}

			return date;
		}

		public IValueObject CreateNewObject()
		{
			return new NumberedWeekday();
		}
	}
}
