/*
 * Computes the date of Easter Sunday for a year by modular arithmetic; the movable feasts derived
 * from this class offset its result.
 */
using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{ 
	[Serializable, Table("PH_EASTERDAY")]
	public class EasterDay : OfficialHoliday, ICreateObject, IEasterDay
	{
		public override DateTime GetDate(int year)
		{
			int t = year % 19;
			int x = year % 4;
			int y = year % 7;

			int m = (19 * t + 24) % 30;
			int u = (2 * x + 4 * y + 6 * m + 5) % 7;

			// Example for 2025: t=11, m=23, u=6, so d=51, which exceeds 31; d becomes 23+6-9=20,
			// giving 20 April. The late exceptions then apply: 26 April becomes 19 April, and 25
			// April becomes 18 April only when m=28, u=6 and t>10.
			int d = 22 + m + u;
			int mo = 3;

			if (d > 31)
			{
				d = m + u - 9;
				mo = 4;
			}
			if (d == 26 && mo == 4)
			{
				d = 19;
			}

			if ((d == 25) && (mo == 4) && (m == 28) && (u == 6) && (t > 10))
			{
				d = 18;
			}

			return new DateTime(year, mo, d);
		}

		public virtual IValueObject CreateNewObject()
		{
			return new EasterDay();
		}
	}
}
