using System.ComponentModel;
using TellaLin.CommonDialogs.Core;
using TellaLin.Core.Services.Config;

namespace TellaLin.Profiles.Controls.Options
{
    using Enums.Users;

    /// <summary>
    /// Darstellung und Logik fuer den User-Optionsdialog
    /// </summary>
    [DesignTimeVisible(true)]
    [ToolboxItem(true)]
    public partial class TelnoRoOptionsControl : OptionControl
    {
        #region private fields

        /// <summary>
        /// Bezug auf zentrale Profileinstellungen
        /// </summary>
        private readonly Dao.Settings.ITelnoRoettings settings;

        #endregion
    }
}
