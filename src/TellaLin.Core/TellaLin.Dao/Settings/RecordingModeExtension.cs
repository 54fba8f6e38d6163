using TellaLin.Enums.Settings;

namespace TellaLin.Dao.Settings
{
    /// <summary>
    /// The watcher's recording mode as a combination of the stored flags: Simple records no separate
    /// break entries, Complex does, Orwell also starts and stops by itself and cannot be stopped by hand.
    /// </summary>
    public static class RecordingModeExtension
    {
        public static RecordingMode EvaluateRecordingMode(this INorneRexSettings settings)
        {
            if (settings.PreventManualStopRecording)
                return RecordingMode.Orwell;
            return settings.RecordBreakTimeAsSeparateEntries ? RecordingMode.Complex : RecordingMode.Simple;
        }

        public static bool RecordBreakTimeAsSeparateEntries(this RecordingMode mode) => mode != RecordingMode.Simple;

        public static bool PreventManualStopRecording(this RecordingMode mode) => mode == RecordingMode.Orwell;

        /// <param name="current">kept unless the mode forces automatic start and stop</param>
        public static bool AutomaticStartEndLogging(this RecordingMode mode, bool current) => mode == RecordingMode.Orwell || current;
    }
}
