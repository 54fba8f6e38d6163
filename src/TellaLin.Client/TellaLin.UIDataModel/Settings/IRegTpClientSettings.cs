/*
 * Contract for client settings: closing behaviour, default report, product line and viewing
 * system, view toggles, report footer and colors, the last terminal sync time, row colors and a
 * search-result limit.
 */
using System;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;

namespace TellaLin.UIDataModel.Settings
{
    public interface IRegTpClientSettings
    {
        bool AskOnClose { get; set; }
        string StandardReport { get; set; }
        /// <summary>
        /// Being nullable, this gives a third state, null, apart from true and false.
        /// </summary>
        bool? IsTouchSelectionEnabled { get; set; }

        string ApplicationKey { get; set; }

        ProductLine ProductLine { get; set; }

        ViewingSystem ViewingSystem { get; set; }

        bool ShowWeekends { get; set; }
        bool ShowHolidays { get; set; }
        bool ShowBreaks { get; set; }
        bool ShowWeekdays { get; set; }
        bool ShowMissingdays { get; set; }
        bool ShowTimeEntryPopups { get; set; }
        bool ShowChanges { get; set; }

        string ReportFooter { get; set; }
        bool ReportUseColors { get; set; }

        DateTime LastTerminalSync { get; set; }

        /// <summary>
        /// Colors are stored as int values in background and text pairs. The pairs are for break,
        /// active, missing, updated and data-preview rows.
        /// </summary>
        int BreakBackgroundColor { get; set; }
        int BreakTextColor { get; set; }
        int ActiveBackgroundColor { get; set; }
        int ActiveTextColor { get; set; }
        int MissingBackgroundColor { get; set; }
        int MissingTextColor { get; set; }
        int UpdatedBackgroundColor { get; set; }
        int UpdatedTextColor { get; set; }
        int DataPreviewBackgroundColor { get; set; }
        int DataPreviewTextColor { get; set; }
        /// <summary>
        /// This is a count, unlike the color values above it.
        /// </summary>
        int MaxSearchResults { get; set; }
    }
}
