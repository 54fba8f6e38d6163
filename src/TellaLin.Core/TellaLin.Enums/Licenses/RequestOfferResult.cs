namespace TellaLin.Enums.Licenses
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum RequestOfferResult
    {
        AutomaticSend,
        AutomaticUpgrade,
        Error,
        ManualSend,
        ManualUpgrade,
        NoUpgradeNecessary,
        Unknown,
        UpToDate
    }
}
