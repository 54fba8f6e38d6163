/*
 * Holds the culture for each wizard page's localized texts, one static class per page, each with
 * nothing but a settable Culture. The value is a process-wide static that stays null until
 * something assigns it. Nothing in these classes reads it, so its effect depends entirely on the
 * code that looks it up.
 */
using System.Globalization;

namespace TellaLin.Synchronize.Resources
{
    // Texts of the wizard pages; App sets their culture with the others (their .resx files are missing).
    public static class ValidatePulledProjectStrings
    {
        public static CultureInfo Culture { get; set; }
    }

    public static class UploadTimeEntryStrings
    {
        public static CultureInfo Culture { get; set; }
    }

    public static class UploadProjectStrings
    {
        public static CultureInfo Culture { get; set; }
    }

    public static class SynchronizeProjectStrings
    {
        public static CultureInfo Culture { get; set; }
    }

    public static class EnterUploadDataStrings
    {
        public static CultureInfo Culture { get; set; }
    }

    public static class EnterSyncDataStrings
    {
        public static CultureInfo Culture { get; set; }
    }

    public static class ChooseSynchronizationStrings
    {
        public static CultureInfo Culture { get; set; }
    }

    public static class ChooseProjectsToUploadStrings
    {
        public static CultureInfo Culture { get; set; }
    }
}
