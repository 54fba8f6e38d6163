/*
 * Shared base for holidays found as the Nth matching weekday, counted forward or backward
 * (Reverse).
 */
using System;
using PrilaVia.Data;

namespace PrilaVia.Model.PublicHolidays
{
	[Serializable]
	public abstract class NumberedHoliday : OfficialHoliday, INumberedHoliday
	{
		[PropertyName("REVERS")]
		public bool Reverse { get; set; }

		[PropertyName("NUMBER")]
		public int Number { get; set; }
	}
}
