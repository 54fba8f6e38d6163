/*
 * Holiday objects that live only in memory and implement the holiday interfaces. Each subclass
 * adds exactly one interface over its base, which is what CollectionHelper uses to tell the kinds
 * apart, and overrides ToModel to clone itself into the model class of its kind. Date calculation
 * is always handed to that model, which is built fresh on every call. Validity checks use a bare
 * model that carries only the year bounds.
 */
using System;
using PrilaVia.Utils;

namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// Unpersisted holiday; dates and checks come from the model class of the same kind.
	/// </summary>
	[Serializable]
	public class OfficialHolidayStub : IOfficialHoliday
	{
		public string Name { get; set; }
		public int? ValidSinceYear { get; set; }
		public int? ValidUntilYear { get; set; }
		/// <summary>
		/// Every instance starts with its own new Id and counts as new; Copy resets both on the
		/// copy.
		/// </summary>
		public Guid Id { get; set; } = Guid.NewGuid();
		public bool IsNew { get; set; } = true;
		public bool IsHalfDay { get; set; }

		/// <summary>
		/// The base case builds a plain OfficialHoliday; each subclass overrides this with its own
		/// model type, so GetDate follows the rule of that kind.
		/// </summary>
		protected virtual OfficialHoliday ToModel() => ObjectHelper.Clone<OfficialHoliday, IOfficialHoliday>(this);

		/// <summary>
		/// Nothing is cached, so a change to the stub's properties shows in the next date.
		/// </summary>
		public DateTime GetDate(int year) => ToModel().GetDate(year);

		/// <summary>
		/// Only the year bounds reach Bounds, so the validity result is the same for every kind of
		/// stub with the same bounds.
		/// </summary>
		public bool IsValidFor(int year) => Bounds().IsValidFor(year);

		public string ValidationInformation => Bounds().ValidationInformation;

		private OfficialHoliday Bounds() => new OfficialHoliday { ValidSinceYear = ValidSinceYear, ValidUntilYear = ValidUntilYear };

		public IOfficialHoliday Copy()
		{
			// MemberwiseClone copies fields shallowly, so reference-type properties such as
			// Reference on WeekdayAfterHolidayStub point to the same object in the copy and in the
			// original.
			var copy = (OfficialHolidayStub)MemberwiseClone();
			copy.IsNew = true;
			copy.Id = Guid.NewGuid();
			return copy;
		}

		/// <summary>
		/// Gives, for example, "Name (AscensionStub)", with the runtime class name and not the
		/// declared type.
		/// </summary>
		public override string ToString() => Name + " (" + GetType().Name + ")";
	}

	[Serializable]
	public class EasterDayStub : OfficialHolidayStub, IEasterDay
	{
		protected override OfficialHoliday ToModel() => ObjectHelper.Clone<EasterDay, IEasterDay>(this);
	}

	[Serializable]
	public class EasterMondayStub : EasterDayStub, IEasterMonday
	{
		protected override OfficialHoliday ToModel() => ObjectHelper.Clone<EasterMonday, IEasterMonday>(this);
	}

	[Serializable]
	public class GoodFridayStub : EasterDayStub, IGoodFriday
	{
		protected override OfficialHoliday ToModel() => ObjectHelper.Clone<GoodFriday, IGoodFriday>(this);
	}

	[Serializable]
	public class AscensionStub : EasterDayStub, IAscension
	{
		protected override OfficialHoliday ToModel() => ObjectHelper.Clone<Ascension, IAscension>(this);
	}

	[Serializable]
	public class PentecostStub : EasterDayStub, IPentecost
	{
		protected override OfficialHoliday ToModel() => ObjectHelper.Clone<Pentecost, IPentecost>(this);
	}

	[Serializable]
	public class CorpusChristiStub : EasterDayStub, ICorpusChristi
	{
		protected override OfficialHoliday ToModel() => ObjectHelper.Clone<CorpusChristi, ICorpusChristi>(this);
	}

	[Serializable]
	public class AshWednesdayStub : EasterDayStub, IAshWednesday
	{
		protected override OfficialHoliday ToModel() => ObjectHelper.Clone<AshWednesday, IAshWednesday>(this);
	}

	/// <summary>
	/// Derives from AshWednesdayStub, so the only interface it adds over its base is
	/// IShroveTuesday.
	/// </summary>
	[Serializable]
	public class ShroveTuesdayStub : AshWednesdayStub, IShroveTuesday
	{
		protected override OfficialHoliday ToModel() => ObjectHelper.Clone<ShroveTuesday, IShroveTuesday>(this);
	}

	[Serializable]
	public class FixHolidayStub : OfficialHolidayStub, IFixHoliday
	{
		public int Day { get; set; }
		public int Month { get; set; }

		protected override OfficialHoliday ToModel() => ObjectHelper.Clone<FixHoliday, IFixHoliday>(this);
	}

	/// <summary>
	/// Day and Month come from FixHolidayStub; this kind adds the weekday and the direction.
	/// </summary>
	[Serializable]
	public class WeekdayAfterDateStub : FixHolidayStub, IWeekdayAfterDate
	{
		public DayOfWeek WeekDay { get; set; }
		public bool Reverse { get; set; }

		protected override OfficialHoliday ToModel() => ObjectHelper.Clone<WeekdayAfterDate, IWeekdayAfterDate>(this);
	}

	[Serializable]
	public class NumberedWeekdayStub : OfficialHolidayStub, INumberedWeekday
	{
		public bool Reverse { get; set; }
		public int Number { get; set; }
		public DayOfWeek WeekDay { get; set; }
		public int Month { get; set; }

		protected override OfficialHoliday ToModel() => ObjectHelper.Clone<NumberedWeekday, INumberedWeekday>(this);
	}

	[Serializable]
	public class WeekdayAfterHolidayStub : OfficialHolidayStub, IWeekdayAfterHoliday
	{
		public bool Reverse { get; set; }
		public int Number { get; set; }
		public DayOfWeek WeekDay { get; set; }
		/// <summary>
		/// Another holiday object that the model's date is taken relative to; Copy shares it
		/// between copy and original.
		/// </summary>
		public IOfficialHoliday Reference { get; set; }

		protected override OfficialHoliday ToModel() => ObjectHelper.Clone<WeekdayAfterHoliday, IWeekdayAfterHoliday>(this);
	}
}
