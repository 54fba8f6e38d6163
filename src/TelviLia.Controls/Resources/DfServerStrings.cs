// Texts of the Datafox terminal screens (035) named DfServerStrings; no .resx file holds them.
namespace TellaLin.TelviLia.Controls.Resources
{
    public static class DfServerStrings
    {
        public static string IpConnectionType_LegacyPolling => "Polling (legacy)";

        public static string IpConnectionType_Active => "Active";

        public static string IpConnectionType_SemiAutomatic => "Semi-automatic";

        public static string ValidFor_All_Devices => "All devices";
    }
}
