using TellaLin.Enums.Configuration;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;

namespace TellaLin.Wpf.Common.UI.Configuration
{
    /// <summary>
    /// The client's own settings (logon, product line, folders, tips), kept per Windows user.
    /// </summary>
    public interface IClientRegistry
    {
        bool IsTouchSelectionEnabled { get; set; }

        string UserName { get; set; }

        /// <summary>Stored only while <see cref="RememberUser"/> is set.</summary>
        string Password { get; set; }

        bool RememberUser { get; set; }

        bool IsFlaggedForJustTimeTracking { get; set; }

        ViewingSystem ViewingSystem { get; set; }

        string ReportsFolder { get; set; }

        int MaxSearchResults { get; set; }

        ProductLine ProductLine { get; set; }

        void HideTipResource(TipResources resources);

        bool IsTipResourceVisible(TipResources resources);
    }
}
