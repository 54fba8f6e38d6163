/*
 * Serializable entity for a language with name, identifier and numeric code, plus the Id and IsNew
 * entity fields.
 */
using System;
using TellaLin.Dao.Localization;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.Client.Localization
{
	[Serializable]
	public class Language : ILanguage, IEntity
	{
		private String name;
		private String identifier;
		private int code;

		public String Name { get { return name; } set { name = value; } }
		public String Identifier { get { return identifier; } set { identifier = value; } }
		public int Code { get { return code; } set { code = value; } }
		public Guid Id { get; set; }
		public bool IsNew { get; set; }

		#region ToString

		/// <summary>
		/// Returns Name, so an unnamed instance yields null.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
		#endregion
	}//Ende Class Language
}//Ende Namespace TellaLin.Business.Client.Localization
