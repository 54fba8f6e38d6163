/*
 * Base for every holiday kind. It stores a name, optional validity years and a half-day flag, and
 * it defines GetDate, which subclasses override to compute the date for a year. Copy makes a
 * shallow copy that is marked new and given a fresh Id. IsValidFor tests the year range, and
 * ValidationInformation describes it.
 */
using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// Enthält alle Informationen von Feiertagen wie Name und Datum.
	/// </summary>
	[Serializable]
	public class OfficialHoliday : ValueObject, IOfficialHoliday
	{
		[PropertyName("NAME")]
		public string Name { get; set; }

		[PropertyName("VALIDSINCEYEAR")]
		public int? ValidSinceYear { get; set; }

		[PropertyName("VALIDUNTILYEAR")]
		public int? ValidUntilYear { get; set; }

		Guid IOfficialHoliday.Id
		{
			get => (Guid)Id;
			set => Id = value;
		}

		/// <summary>
		/// Gibt das Datum des definierten Jahres zurück
		/// </summary>
		public virtual DateTime GetDate(int year)
		{
			// The default result is 1 January of the given year.
			return new DateTime(year, 1, 1);
		}

		IOfficialHoliday IOfficialHoliday.Copy()
		{
			// MemberwiseClone is shallow, so reference-typed members stay shared with the source;
			// only IsNew and Id are reset.
			IOfficialHoliday offHoliday = (IOfficialHoliday)this.MemberwiseClone();
			offHoliday.IsNew = true;
			offHoliday.Id = Guid.NewGuid();
			return offHoliday;
		}

		public OfficialHoliday Copy()
		{
			return ((IOfficialHoliday)this).Copy() as OfficialHoliday;
		}

		public override string ToString()
		{
			// Example: a holiday named Neujahr of type FixHoliday prints as "Neujahr
			// (FixHoliday)".
			return this.Name + " (" + this.GetType().Name + ")";
		}

		[Ignore()]
		public string ValidationInformation
		{
			get
			{
				var result = "";
				// Example: a start year of 2000 alone gives ">= 2000", an end year of 2010 alone
				// gives "<= 2010", both together give "2000 - 2010", and neither gives an empty
				// string.
				if (this.ValidSinceYear.HasValue && !this.ValidUntilYear.HasValue)
				{
					result = ">= " + this.ValidSinceYear.Value;
				}
				if (!this.ValidSinceYear.HasValue && this.ValidUntilYear.HasValue)
				{
					result = "<= " + this.ValidUntilYear.Value;
				}
				
				if (this.ValidSinceYear.HasValue && this.ValidUntilYear.HasValue)
				{
					result = this.ValidSinceYear.Value + " - " + this.ValidUntilYear.Value;
				}
				return result;
			}
		}

		/// <summary>
		/// Both bounds are inclusive: for the range 1990 to 2000, year 2000 is valid and 2001 is
		/// not. With no bounds, every year is valid.
		/// </summary>
		public bool IsValidFor(int year)
		{
			if (!this.ValidSinceYear.HasValue && !this.ValidUntilYear.HasValue)
			{
				return true;
			}
			bool result = true;
			if(this.ValidSinceYear.HasValue)
			{
				result &= year >= this.ValidSinceYear.Value;
			}
			if (this.ValidUntilYear.HasValue)
			{
				result &= year <= this.ValidUntilYear.Value;
			}
			return result;
		}

		[PropertyName("HALFDAY")]
		public bool IsHalfDay { get; set; }
	}
}
