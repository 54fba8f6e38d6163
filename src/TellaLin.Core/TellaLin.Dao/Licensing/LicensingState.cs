namespace TellaLin.Dao.Licensing
{
	/// <summary>
	/// Summary description for LicensingState.
	/// </summary>
	public enum LicensingState
	{
		/// <summary>
		/// Undefined is last, not zero; a default value reads as NoLicense.
		/// </summary>
		NoLicense = 0, TestLicenseFound, TestLicenseExpired, LicenseFound, LicenseExpired, Undefined
	}
}
