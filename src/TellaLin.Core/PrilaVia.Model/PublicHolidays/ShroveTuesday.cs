using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// <para>Übernimmt von der Klasse AshWednesday alle Eigenschaften und überschreibt die Methode GetDate.</para>
	/// <para>Überschriebene Methoden: GetDate.</para>
	/// </summary>
	[Serializable, Table("PH_SHROVETUESDAY")]
	public class ShroveTuesday : AshWednesday, IShroveTuesday
	{
		/// <summary>
		/// Inherits Ash Wednesday's date and subtracts one day, so 47 days before Easter. For 2024
		/// that gives 13 February.
		/// </summary>
		public override DateTime GetDate(int year)
		{
			return base.GetDate(year).AddDays(-1);
		}

		/// <summary>
		/// Returns ShroveTuesday so that records are created with the right class.
		/// </summary>
		public override IValueObject CreateNewObject()
		{
			return new ShroveTuesday();
		}
	}
}
