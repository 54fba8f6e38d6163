namespace TellaLin.CommonDialogs.Core
{
    using TellaLin.Locale;
    using TellaLin.Module.Infrastructure.DatabaseProvider;

    /// <summary>
    /// Base user control working on a TellaLin connection.
    /// </summary>
    public class TellaLinControl : LocalizedControl
    {
        public TellaLinControl()
        {
        }

        public TellaLinControl(string localizationSource)
            : base(localizationSource)
        {
        }

        public ITellaLinConnection Connection { get; set; }

        public bool IsConnected
        {
            get { return Connection != null; }
        }
    }
}
