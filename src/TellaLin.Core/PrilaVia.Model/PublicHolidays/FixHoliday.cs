/*
 * Resolves a holiday that falls on the same day and month every year.
 */
using System;
using PrilaVia.Data;
using PrilaVia.Utils;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
	[Serializable, Table("PH_FIXHOLIDAY")]
	public class FixHoliday : OfficialHoliday, ICreateObject, IFixHoliday
	{
		[PropertyName("DAY")]
		public int Day { get; set; }

		[PropertyName("MONTH")]
		public int Month { get; set; }

		/// <summary>
		/// A Day or Month that is impossible for that year, such as 29 February 2023 or Month 0,
		/// throws inside DateTime, and the method falls back to today's date.
		/// </summary>
		public override DateTime GetDate(int year)
		{
			try
			{
				return new DateTime(year, Month, Day);
			}
			catch (ArgumentOutOfRangeException)
			{
			}
			return TimeHelper.Today;
		}

		public virtual IValueObject CreateNewObject()
		{
			return new FixHoliday();
		}
	}
}
