namespace TellaLin.Dao.Enums
{
	/// <summary>
	/// Provides Access to the User Rights Constants
	/// </summary>
	public class URC
	{
		/// <summary>
		/// The names used in the comma-separated roles of a report element.
		/// </summary>
		public const string None = "None";
		public const string View = "View"; 
		public const string Edit = "Edit"; 
		public const string Full = "Full";
		public const string Admin= "Admin";
	}
}
