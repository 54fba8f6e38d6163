using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{ 
	/// <summary>
	/// <para>Übernimmt von der Klasse EasterDay alle Eigenschaften und überschreibt die Methode GetDate.</para>
	/// <para>Überschriebene Methoden: GetDate.</para>
	/// </summary>
	[Serializable, Table("PH_ASCENSION")]
	public class Ascension : EasterDay, IAscension
	{
		/// <summary>
		/// Ascension falls 39 days after Easter Sunday. For 2024 that is 31 March plus 39 days,
		/// which gives Thursday 9 May.
		/// </summary>
		public override DateTime GetDate(int iJahr)
		{
			return base.GetDate(iJahr).AddDays(39);
		}

		/// <summary>
		/// Returns an empty instance of this type so that the data layer can create the matching
		/// class.
		/// </summary>
		public override IValueObject CreateNewObject()
		{
			return new Ascension();
		}
	}
}
