namespace TellaLin.Enums.Settings
{
    /// <summary>
    /// Display texts of ViewingSystem (no translated resources ship; the texts are the member names).
    /// </summary>
    public static class ViewingSystemRes
    {
        public static string Undefined => "Undefined";
        public static string System60 => "System60";
        public static string System100 => "System100";
    }
}
