namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Display texts of UserRights (no translated resources ship; the texts are the member names).
    /// </summary>
    public static class UserRightsRes
    {
        public static string None => "None";
        public static string View => "View";
        public static string Edit => "Edit";
        public static string Full => "Full";
        public static string Admin => "Admin";
        public static string HumanResourceAndProjectManager => "Human resource and project manager";
        public static string HumanResource => "Human resource";
        public static string PrivacyOfficer => "Privacy officer";
        public static string Deleted => "Deleted";
        public static string Fired => "Fired";
    }
}
