using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// <para>Übernimmt von der Klasse EasterDay alle Eigenschaften und überschreibt die Methode GetDate.</para>
	/// <para>Überschriebene Methoden: GetDate.</para>
	/// </summary>
	[Serializable, Table("PH_ASHWEDNESDAY")]
	public class AshWednesday : EasterDay, IAshWednesday
	{
		/// <summary>
		/// Ash Wednesday falls 46 days before Easter Sunday. For 2024 that is 31 March minus 46
		/// days, which gives 14 February.
		/// </summary>
		public override DateTime GetDate(int iJahr)
		{
			return base.GetDate(iJahr).AddDays(-46);
		}

		/// <summary>
		/// Must return AshWednesday, not EasterDay, so that objects are created with the right
		/// class.
		/// </summary>
		public override IValueObject CreateNewObject()
		{
			return new AshWednesday();
		}
	}
}
