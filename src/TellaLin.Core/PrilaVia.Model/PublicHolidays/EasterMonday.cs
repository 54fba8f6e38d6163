using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// <para>Übernimmt von der Klasse EasterDay alle Eigenschaften und überschreibt die Methode GetDate.</para>
	/// <para>Überschriebene Methoden: GetDate.</para>
	/// </summary>
	[Serializable, Table("PH_EASTERMONDAY")]
	public class EasterMonday : EasterDay, IEasterMonday
	{
		/// <summary>
		/// Easter Monday is the day after Easter Sunday. For 2024 that gives 1 April.
		/// </summary>
		public override DateTime GetDate(int year)
		{
			return base.GetDate(year).AddDays(1);
		}

		/// <summary>
		/// Returns EasterMonday so that the EasterDay factory is not used for this table.
		/// </summary>
		public override IValueObject CreateNewObject()
		{
			return new EasterMonday();
		}
	}
}
