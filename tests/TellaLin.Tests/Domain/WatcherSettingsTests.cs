/*
 * Checks that a recording mode written into three settings flags is read back as the same mode. It
 * also checks that CancelEdit undoes the changes made since BeginEdit.
 */
using TellaLin.Dao.Enums;
using TellaLin.Dao.Settings;
using TellaLin.Enums.Settings;
using Xunit;

namespace TellaLin.Tests.Domain
{
    /// <summary>The watcher options: recording mode stored as flags, edits rolled back.</summary>
    public class WatcherSettingsTests
    {
        [Theory]
        [InlineData(RecordingMode.Simple)]
        [InlineData(RecordingMode.Complex)]
        [InlineData(RecordingMode.Orwell)]
        public void RecordingModeSurvivesItsFlags(RecordingMode mode)
        {
            var settings = NorneRexSettings.DefaultSetting();
            // Automatic logging starts false because the mode's AutomaticStartEndLogging takes the
            // current value as input.
            settings.AutomaticStartEndLogging = false;
            settings.RecordBreakTimeAsSeparateEntries = mode.RecordBreakTimeAsSeparateEntries();
            settings.PreventManualStopRecording = mode.PreventManualStopRecording();
            settings.AutomaticStartEndLogging = mode.AutomaticStartEndLogging(settings.AutomaticStartEndLogging);

            Assert.Equal(mode, settings.EvaluateRecordingMode());
            // Of the three modes, only Orwell leaves automatic start and end logging on.
            Assert.Equal(mode == RecordingMode.Orwell, settings.AutomaticStartEndLogging);
        }

        [Fact]
        public void CancelEditRestoresTheValuesOfBeginEdit()
        {
            var settings = new NorneRexSettings { ToolTip = TpToolTip.ShowAlways, OpaquenesInPercent = 80 };
            // BeginEdit records 80 percent and ShowAlways; CancelEdit throws away the two edits
            // made after it.
            settings.BeginEdit();
            settings.ToolTip = TpToolTip.DontShow;
            settings.OpaquenesInPercent = 20;
            settings.CancelEdit();

            Assert.Equal(TpToolTip.ShowAlways, settings.ToolTip);
            Assert.Equal(80, settings.OpaquenesInPercent);
        }
    }
}
