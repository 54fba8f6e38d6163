using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.CommonDialogs.Core;
using TellaLin.CommonDialogs.Option.Controls;
using TellaLin.Dao;
using TellaLin.Dao.Settings;
using TellaLin.Dao.Users;
using static TellaLin.Business.Factory;

namespace TellaLin.CommonDialogs
{
    /// <summary>
    /// dialog for watcher options
    /// </summary>
    public partial class WatcherOptionDialog : OptionDialog
    {
        private readonly Guid userId = Guid.Empty;
        private readonly IUser user;
        private INorneRexSettings watcherSettings;
        private readonly bool showLanguageSettings;

        public WatcherOptionDialog()
            : base("WelvaTro")
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Creates the dialog for the options of the given user.
        /// </summary>
        /// <param name="connectionParameter">the connection to TellaLin</param>
        /// <param name="userIdParameter">the Id of the user that the options should be read for</param>
        /// <param name="showLanguageSettingsParameter">Indicates if the language settings should be shown to allow configuration of a specific languange for the current user.</param>
        public WatcherOptionDialog(ITellaLinConnection connectionParameter, Guid userIdParameter, bool showLanguageSettingsParameter)
            : base("WelvaTro")
        {
            InitializeComponent();

            Connection = connectionParameter;
            userId = userIdParameter;

            // The user is loaded only in this constructor; OnLoad reads user.SaveAsName, so the
            // dialog must be created through this overload.
            user = UserService.LoadUser(Connection, userId);
            showLanguageSettings = showLanguageSettingsParameter;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            Text = Text + " - " + user.SaveAsName;
            // The settings are loaded once here and passed to both option controls below. OnOk
            // saves this same watcherSettings reference.
            watcherSettings = ConfigurationProvider.LoadNorneRexSettings(Connection, new List<Guid> { userId }).FirstOrDefault();
            
            if (showLanguageSettings)
            {
                AddControl(new LanguageSelectionControl());
            }

            AddControl(new WatcherRecordingOptionControl(Connection, user, watcherSettings));
            AddControl(new WatcherPrecisionControl(watcherSettings));
        }


        /// <summary>
        /// Runs through OnOkEvent, which the designer file wires up, and writes the settings back
        /// for the same userId.
        /// </summary>
        private void OnOk()
        {
            ConfigurationProvider.SaveNorneRexSettings(Connection, watcherSettings);
        }
    }
}
