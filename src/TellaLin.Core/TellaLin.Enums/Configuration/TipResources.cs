namespace TellaLin.Enums.Configuration
{
    /// <summary>
    /// Tips the user can hide; the client registry stores each one as "Tip_" and its name.
    /// </summary>
    public enum TipResources
    {
    }
}
