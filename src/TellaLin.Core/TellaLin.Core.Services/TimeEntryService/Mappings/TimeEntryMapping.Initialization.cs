/*
 * Adds a static flag, starting false, to the partial mapping class.
 */
namespace TellaLin.Core.Services.TimeEntryService.Mappings
{
    public static partial class TimeEntryMapping
    {
        /// <summary>
        /// Static, so all parts of the class share one value.
        /// </summary>
        private static bool isInitialized = false;
    }
}
