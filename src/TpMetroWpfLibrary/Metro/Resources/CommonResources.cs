using System.Globalization;

namespace TellaLin.Metro.Wpf.Resources
{
    /// <summary>Texts of the Metro library; Culture selects their language.</summary>
    public class CommonResources
    {
        public static CultureInfo Culture { get; set; }
    }
}
