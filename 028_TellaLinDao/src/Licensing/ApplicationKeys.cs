 /*
  * Exposes one compile-time string constant through a static class.
  */
 namespace TellaLin.Dao.Licensing {
	public static class ApplicationKeys {
		/// <summary>
		/// Const values are compiled into referencing assemblies, so rebuild them after changing
		/// this.
		/// </summary>
		public const string TellaLin = "Tp";
	}
}
