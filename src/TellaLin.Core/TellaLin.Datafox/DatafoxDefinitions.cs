using TellaLin.Enums.Core;

namespace TellaLin.Datafox
{
    public static class DatafoxDefinitions
    {
        /// <summary>The licence keys that allow booking at a terminal.</summary>
        public static string[] DatafoxApplicationKeys => ProductLine.AttendanceTerminal.ToApplicationKeys();
    }
}
