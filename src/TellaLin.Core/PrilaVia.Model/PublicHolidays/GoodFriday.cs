using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// <para>Übernimmt von der Klasse EasterDay alle Eigenschaften und überschreibt die Methode GetDate.</para>
	/// <para>Überschriebene Methoden: GetDate.</para>
	/// </summary>
	[Serializable, Table("PH_GOODFRIDAY")]
	public class GoodFriday : EasterDay, IGoodFriday
	{
		/// <summary>
		/// Good Friday is two days before Easter Sunday. For 2024 that gives 29 March.
		/// </summary>
		public override DateTime GetDate(int iJahr)
		{
			return base.GetDate(iJahr).AddDays(-2);
		}

		/// <summary>
		/// Returns GoodFriday so that records are created with the right class.
		/// </summary>
		public override IValueObject CreateNewObject()
		{
			return new GoodFriday();
		}
	}
}
