namespace TellaLin.Enums.Core
{
    /// <summary>
    /// Short codes for the product editions and add-on licences. Being const, each value is
    /// compiled into every referencing assembly, so changing one means rebuilding all callers.
    /// </summary>
    public static class ApplicationKeys
    {

        #region Public Members

        // PRO
        public const string TELLALIN_PRO = "Tp";

        // ONE
        public const string TELLALIN_ONE = "One";

        // Ten
        public const string TELLALIN_TEN = "Ten";

        // BI
        public const string TELLALIN_BI = "BI";

        // The terminal is added
        public const string TERMINAL_DIGITAL = "PZE";

        // The watcher is added
        public const string WATCHER_DIGITAL = "WAT";

        // The Studio with watcher is added
        public const string STUDIO_DIGITAL = "STU";

        // The Online is added
        public const string ONLINE_DIGITAL = "ONL";

        // Only terminal
        public const string TERMINAL_ONLY = "PZL";

        // Only Online
        public const string ONLINE_ONLY = "OLL";

        // Only watcher
        public const string WATCHER_ONLY = "WAL";

        // Only studio
        public const string STUDIO_ONLY = "STL";

        // Only digital
        public const string DIGITAL = "DIG";

        #endregion

    }

}
