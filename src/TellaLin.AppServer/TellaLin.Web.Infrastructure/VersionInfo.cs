namespace TellaLin.Web.Infrastructure
{
    /// <summary>
    /// The version of a module, as text ("1.2.3.4").
    /// </summary>
    public class VersionInfo
    {
        public VersionInfo(string version)
        {
            Version = version;
        }

        public string Version { get; }

        public override string ToString() => Version;
    }

    /// <summary>
    /// Outcome of a setup action of a module.
    /// </summary>
    public enum SetupResult
    {
        Success,
        Failed,
        RestartRequired
    }
}
