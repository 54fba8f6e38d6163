namespace TellaLin.Watcher.Resources
{
    /// <summary>Texts of the watcher's main window.</summary>
    public static class MainWindowStrings
    {
        public static string NotCompatibleWithTellaLinTen => "The watcher cannot be used with TellaLin Ten.";
    }
}
