namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>How short-time work is calculated (client options).</summary>
    public enum ShortTimeWork
    {
        PerDay,
        PerMonth
    }
}
