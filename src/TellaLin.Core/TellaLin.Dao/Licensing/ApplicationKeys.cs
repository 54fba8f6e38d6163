namespace TellaLin.Dao.Licensing
{
	/// <summary>
	/// Stores application keys.
	/// </summary>
	public sealed class ApplicationKeys
	{
		/// <summary>
		/// The public key of the TellaLin application.
		/// </summary>
		public const string TellaLin = "Tp";
	}
}
