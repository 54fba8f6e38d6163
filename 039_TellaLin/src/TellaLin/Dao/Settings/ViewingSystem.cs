namespace TellaLin.Dao.Settings
{
	/// <summary>
	/// Summary description for TimeViewingSystem.
	/// </summary>
	public enum ViewingSystem {
		/// <summary>
		/// System60 shows minutes; System100 shows decimal hours.
		/// </summary>
		System60 = 0,
		System100 = 1
	}
}
