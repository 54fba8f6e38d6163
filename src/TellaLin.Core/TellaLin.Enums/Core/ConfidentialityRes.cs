namespace TellaLin.Enums.Core
{
    /// <summary>
    /// Display texts of Confidentiality (no translated resources ship; the texts are the member names).
    /// </summary>
    public static class ConfidentialityRes
    {
        public static string Undefined => "Undefined";
        public static string Private => "Private";
        public static string Public => "Public";
    }
}
