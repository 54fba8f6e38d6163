namespace TellaLin.Dao {
    /// <summary>
    /// TellaLin constant declarations.
    /// </summary>
    public static class TpConst {
        /// <summary>
        /// Connections built from a connection string get this version as their DatabaseVersion.
        /// </summary>
        public const double DATABASE_VERSION = 4.7;
    }
}
