namespace TellaLin.Enums.Settings
{
    /// <summary>
    /// Display texts of FullNameMode (no translated resources ship; the texts are the member names).
    /// </summary>
    public static class FullNameModeRes
    {
        public static string FirstNameLastName => "First Name Last Name";
        public static string LastNameFirstName => "Last Name First Name";
        public static string PrefixLastNameFirstName => "Prefix Last Name First Name";
    }
}
