using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// <para>Übernimmt von der Klasse EasterDay alle Eigenschaften und überschreibt die Methode GetDate.</para>
	/// <para>Überschriebene Methoden: GetDate.</para>
	/// </summary>
	[Serializable, Table("PH_PENTECOST")]
	public class Pentecost : EasterDay, IPentecost
	{
		/// <summary>
		/// Adds 50 days to Easter Sunday, which always gives a Monday. For 2024 that gives 20 May.
		/// </summary>
		public override DateTime GetDate(int year)
		{
			return base.GetDate(year).AddDays(50);
		}

		/// <summary>
		/// Returns Pentecost so that records are created with the right class.
		/// </summary>
		public override IValueObject CreateNewObject()
		{
			return new Pentecost();
		}
	}
}
