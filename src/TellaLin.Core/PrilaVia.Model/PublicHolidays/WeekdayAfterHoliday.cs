/*
 * Computes a holiday as the Nth given weekday after another holiday's date, or before it with
 * Reverse, with the reference date itself never counted. The referenced holiday defaults to Easter
 * Sunday. It can be set directly, or from a stub that the interface setter turns into the matching
 * model class before storing it.
 */
using System;
using System.Xml.Serialization;
using PrilaVia.Data;
using PrilaVia.Utils;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// Stellt in Zusammenhang mit einem OfficialHoliday (Reference) und einer Wochentagsbeschreibung (Enum WeekDay)
	/// den bestimmten Wochentag dar.
	/// </summary>
	[Serializable, Table("PH_WEEKDAYAFTERHOLIDAY")]
	public class WeekdayAfterHoliday : NumberedHoliday, ICreateObject, IWeekdayAfterHoliday
	{
		[PropertyName("WEEKDAY")]
		public DayOfWeek WeekDay { get; set; }

		/// <summary>
		/// Excluded from XML serialization; a new instance starts with an EasterDay reference.
		/// </summary>
		[PropertyName("REFERENCE"), GeneralLink(), XmlIgnore()]
		public OfficialHoliday Reference { get; set; } = new EasterDay();

		IOfficialHoliday IWeekdayAfterHoliday.Reference
		{
			get
			{
				return this.Reference;
			}
			// A value that is neither an OfficialHoliday nor an OfficialHolidayStub, including
			// null, is ignored, and the current Reference stays. A stub of a kind not listed
			// throws NotSupportedException. The checks run in order and the first match wins, so
			// if one stub type derived from another, the derived type would have to be tested
			// first.
			set
			{
				if (value is OfficialHoliday)
				{
					this.Reference = (OfficialHoliday)value;
				}
				else if (value is OfficialHolidayStub)
				{
					if (value is WeekdayAfterHolidayStub)
					{
						this.Reference = ObjectHelper.Clone<WeekdayAfterHoliday, IWeekdayAfterHoliday>((WeekdayAfterHolidayStub)value);
					}
					else if (value is WeekdayAfterDateStub)
					{
						this.Reference = ObjectHelper.Clone<WeekdayAfterDate, IWeekdayAfterDate>((WeekdayAfterDateStub)value);
					}
					else if (value is ShroveTuesdayStub)
					{
						this.Reference = ObjectHelper.Clone<ShroveTuesday, IShroveTuesday>((ShroveTuesdayStub)value);
					}
					else if (value is PentecostStub)
					{
						this.Reference = ObjectHelper.Clone<Pentecost, IPentecost>((PentecostStub)value);
					}
					else if (value is NumberedWeekdayStub)
					{
						this.Reference = ObjectHelper.Clone<NumberedWeekday, INumberedWeekday>((NumberedWeekdayStub)value);
					}
					else if (value is GoodFridayStub)
					{
						this.Reference = ObjectHelper.Clone<GoodFriday, IGoodFriday>((GoodFridayStub)value);
					}
					else if (value is EasterMondayStub)
					{
						this.Reference = ObjectHelper.Clone<EasterMonday, IEasterMonday>((EasterMondayStub)value);
					}
					else if (value is CorpusChristiStub)
					{
						this.Reference = ObjectHelper.Clone<CorpusChristi, ICorpusChristi>((CorpusChristiStub)value);
					}
					else if (value is AshWednesdayStub)
					{
						this.Reference = ObjectHelper.Clone<AshWednesday, IAshWednesday>((AshWednesdayStub)value);
					}
					else if (value is AscensionStub)
					{
						this.Reference = ObjectHelper.Clone<Ascension, IAscension>((AscensionStub)value);
					}
					else if (value is FixHolidayStub)
					{
						this.Reference = ObjectHelper.Clone<FixHoliday, IFixHoliday>((FixHolidayStub)value);
					}
					else if (value is EasterDayStub)
					{
						this.Reference = ObjectHelper.Clone<EasterDay, IEasterDay>((EasterDayStub)value);
					}
					else
					{
						throw new NotSupportedException();
					}
				}
			}
		}

		public override DateTime GetDate(int year)
		{
			// Without a Reference, the result is today's date.
			if (this.Reference == null)
			{
				return TimeHelper.Today;
			}

			DateTime result = this.Reference.GetDate(year);
			// The first step of one day excludes the reference date itself. Example: Easter 2024
			// is Sunday 31 March; with Wednesday and Number 1, the search starts on 1 April and
			// gives 3 April. With Reverse and Thursday, it starts on 30 March and gives 28 March.
			// Number 0 returns the day right after the reference, or right before it with Reverse.
			result = result.AddDays(Reverse ? -1 : 1);
			for (int i = 0; i < this.Number; i++)
			{
				while (result.DayOfWeek != this.WeekDay)
				{
					result = result.AddDays(Reverse ? -1 : 1);
				}

				if (i + 1 < this.Number)
				{
					result = result.AddDays(Reverse ? -1 : 1);
				}
			}
			
			return result;
		}

		public IValueObject CreateNewObject()
		{
			return new WeekdayAfterHoliday();
		}
	}
}
