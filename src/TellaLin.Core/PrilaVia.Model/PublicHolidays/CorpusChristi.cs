using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// <para>Übernimmt von der Klasse EasterDay alle Eigenschaften und überschreibt die Methode GetDate.</para>
	/// <para>Überschriebene Methoden: GetDate.</para>
	/// </summary>
	[Serializable, Table("PH_CORPUSCHRISTI")]
	public class CorpusChristi : EasterDay, ICorpusChristi
	{
		/// <summary>
		/// Adds 60 days to Easter Sunday, which always lands on a Thursday. For 2024 that gives 30
		/// May.
		/// </summary>
		public override DateTime GetDate(int year)
		{
			return base.GetDate(year).AddDays(60);
		}

		/// <summary>
		/// Returns a new CorpusChristi so that records from PH_CORPUSCHRISTI are created as this
		/// type.
		/// </summary>
		public override IValueObject CreateNewObject()
		{
			return new CorpusChristi();
		}
	}
}
