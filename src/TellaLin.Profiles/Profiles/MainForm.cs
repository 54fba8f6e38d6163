/*
 * Runs the main window of the profiles tool, which shows either a profiles view or a license view
 * in the tool strip container's content panel and tracks the shown one in the content field. The
 * constructor registers a principal command-line argument and shows the profiles view. The caller
 * then runs ParseParameters and Initialize; Initialize logs on through a published message, picks
 * a connection, checks licensing, product line and the administrator role. Edit menu commands go
 * to the matching view only when connected and that view exists. A NavigateToEditWorkdayModels
 * message opens a work model dialog and saves its result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using PrilaVia.IO;
using PrilaVia.Utils.IoC;
using CtrlState;
using Ninject;
using TellaLin.Business;
using TellaLin.Business.Client;
using TellaLin.CommonDialogs;
using TellaLin.CommonDialogs.Core;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Interfaces.Exceptions;
using TellaLin.Enums.Core;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.Core;
using TellaLin.Metro.Wpf.Controller;
using TellaLin.Module.Infrastructure.LicensingService;
using TellaLin.Profiles.Content;
using TellaLin.Profiles.Menu.Extras;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.UIDataModel.Settings;
using TellaLin.Utils;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Xtras;

namespace TellaLin.Profiles
{
    public partial class MainForm
        : TellaLinForm
        , TellaLin.Metro.Wpf.EventAggregation.IHandleMessage<NavigateToEditWorkdayModels>
    {
        /// <summary>
        /// Holds handlers added in InitializeParameters; they run only when ParseParameters is
        /// called. It must be called before Initialize for a principal to affect logon.
        /// </summary>
        private readonly CommandLine commandLine;
    	
        /// <summary>
        /// Created lazily by SetProfilesContent and then reused, so switching views keeps the same
        /// instance and its state.
        /// </summary>
        private ProfilesContent profilesContent;
        public ProfilesContent ProfilesContent
        {
            get { return profilesContent; }
            set { profilesContent = value; }
        }

        private LicenseContent licenseContent;
        public LicenseContent LicenseContent
        {
            get { return licenseContent; }
            set { licenseContent = value; }
        }

        #region ctor / ParseCommandLine / Initialize

        public MainForm()
        {
            commandLine = new CommandLine();

            InitializeComponent();

            // With DesignMode true, construction stops after the designer controls: no argument is
            // registered and no content view is created.
            if (DesignMode)
            {
                return;
            }

            InitializeParameters();
            // The view is built with Connection as it is now; RefreshContent later copies in the
            // current Connection before each reload.
            SetProfilesContent();
        }

        private void InitializeParameters()
        {
            // The help text lists the argument as /principal; its value goes to SetPrincipal.
            commandLine.AddArgument("principal", SetPrincipal, "/principal\tDefines the principal in order to start TellaLin.");
        }

        /// <summary>
        /// Sets the given name as the logon user, empties the hashed password and turns
        /// RememberUser off. If either service cannot be resolved, nothing changes.
        /// </summary>
        private void SetPrincipal(String principal)
        {
            var authentication = IoC.Kernel.Get<TpAuthentication>();
            var reg = IoC.Kernel.Get<IClientRegistry>();

            if (authentication == null || reg == null)
            {
                return;
            }
            
            authentication.TpUser = principal;
            authentication.TpHashedPwd = string.Empty;
            reg.RememberUser = false;
        }


        /// <summary>
        /// An empty or null default connection is kept as returned. Only an exception from the
        /// availability check counts as failure; its return value is ignored. A failure swaps in a
        /// new provider connection and logs a warning.
        /// </summary>
        private void InitializeDefaultConnection()
        {
            Connection = ClientFactory.TelviLiaProvider.GetDefaultConnection();
            if (Connection == null || Connection.IsEmpty)
            {
                return;
            }

            try
            {
                Factory.DatabaseProvider.IsDatabaseAvailable(Connection);
            }
            catch (Exception x)
            {
                Connection = Factory.DatabaseProvider.CreateConnection();
                IoC.TechLogService.LogWarning(GetType(), "No connection, ", x.Message);
            }
        }

        public void ParseParameters(String[] args)
        {
            commandLine.ParseParameters(args);
        }

        /// <summary>
        /// Subscribing here lets Handle receive NavigateToEditWorkdayModels messages. The
        /// control-state extender is initialized before InitialLoad, which refreshes it.
        /// </summary>
        public Boolean Initialize()
        {
            TellaLin.Metro.Wpf.Controller.Kernel.Instance.EventAggregator.Subscribe(this);
            controlState.Initialize(this);

            Boolean @return = InitialLoad();
            return @return;
        }

        /// <summary>
        /// Returns false only for NeedTellaLinProToExecuteException. Any other exception shows an
        /// error and closes the form, yet still returns true. The finally block updates the label
        /// and control state in every case.
        /// </summary>
        private Boolean InitialLoad()
        {
            bool success = true;
            
            try
            {
                InitializeContext();
            }
            catch (NeedTellaLinProToExecuteException ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
                success = false;
            }
            catch (Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
                Close();
            }
            finally
            {
                SetApplicationLabel();
                RefreshControlState();
            }
            return success;
        }

        private void InitializeContext()
        {
            var regTpClientSettings = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();
            var auth = TpClientServiceLocator.Authentication;
            var clientReg = IoC.Kernel.Get<IClientRegistry>();

            var rememberUser = clientReg.RememberUser;
            var loggedOn = false;

            // loggedOn is read right after publishing, so it counts only if the callback has
            // already run with a non-null true result. A false or null result, or no call at all,
            // closes the form.
            TellaLin.Metro.Wpf.Controller.Kernel.Instance.EventAggregator.PublishMessage(
                new NavigateToStartupUserProfile(auth, rememberUser, result => loggedOn = result != null && result.Value));

            if (loggedOn == false)
            {
                // The form closes without an exception, so InitialLoad still returns true on this
                // path.
                Close();
                return;
            }

            InitializeDefaultConnection();
            ApplicationHelper.InitTellaLinPrincipal(Connection, auth.TpUser, regTpClientSettings.ProductLine);
            Factory.DatabaseProvider.IsDatabaseValid(Connection);

            // A MoreThanOneUserLicense or NoBasicUserLicense state opens the license dialog before
            // loading continues; other states go straight on.
            var licensingState = TellaLinHelper.CheckLicense(this, Connection, ApplicationHelper.Principal.Value, Factory.GetTpClientLicensingService(Factory.ClientApplicationKeys));
            if (licensingState == LicensingState.MoreThanOneUserLicense
                || licensingState == LicensingState.NoBasicUserLicense)
            {
                OnExtrasLicenses(this, EventArgs.Empty);
            }

            // Loaded again after the license step, so the product-line check uses the settings as
            // they stand now, not the copy read at the start.
            regTpClientSettings = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();
            if (regTpClientSettings.ProductLine != ProductLine.TellaLin)
            {
                throw new NeedTellaLinProToExecuteException();
            }

            // Only the core@administrate role gets the profiles view. Any other user raises
            // NoSufficientRightsException, which InitialLoad treats as a general error and closes
            // the form.
            if (System.Threading.Thread.CurrentPrincipal.IsInRole("core@administrate"))
            {
                SetProfilesContent();
            }
            else
            {
                throw new NoSufficientRightsException(NoSufficientRightsException.WhatDoDo.Continue, UserRights.WorkmodelEdit);
            }
        }

        #endregion

        #region Component Events

        private void OnFileExit(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception x)
            {
                ApplicationHelper.ShowException(this, null ,x);
            }
        }

        private void OnHelpAbout(object sender, EventArgs e)
        {
            try
            {
                using (var dialog = new InfoDialog())
                {
                    dialog.ShowDialog(this);
                }
            }
            catch (Exception x)
            {
                ApplicationHelper.ShowException(this, null, x);
            }
        }

        #endregion
        
        #region Control State

        private void RefreshControlState()
        {
            controlState.Refresh();
        }

        /// <summary>
        /// The calling control is ignored; the result is just IsConnected.
        /// </summary>
        public Boolean GetConnectionState(Object callingCtrl)
        {
            return IsConnected;
        }

        /// <summary>
        /// True only while the license view is the one shown.
        /// </summary>
        public Boolean IsLicenseContent(Object callingCtrl)
        {
            return content is LicenseContent;
        }
        
        #endregion

        private void OnLoad(object sender, EventArgs e)
        {
            SetApplicationLabel();
            // Skipped inside RefreshContent if the view has no handle yet.
            RefreshContent();
            RefreshControlState();
        }

        /// <summary>
        /// Reloads only the shown view, after copying the current Connection into it. If its handle
        /// is not created, nothing happens.
        /// </summary>
        private void RefreshContent()
        {
            if (!content.IsHandleCreated)
            {
                return;
            }
            if (content == ProfilesContent)
            {
                ProfilesContent.Connection = Connection;
                ProfilesContent.RefreshContent();
            }
            if (content == LicenseContent)
            {
                LicenseContent.Connection = Connection;
                LicenseContent.RefreshContent();
            }
        }

        /// <summary>
        /// Lazily creates the license view and registers it with the control-state extender once.
        /// If it is already shown, nothing is refreshed, unlike SetProfilesContent.
        /// </summary>
        private void SetLicenseContent()
        {
            if (LicenseContent == null)
            {
                LicenseContent = new LicenseContent(Connection) { Dock = DockStyle.Fill, };
                controlState.SetControlKey(LicenseContent, "LicenseContent");
            }

            try
            {
                SuspendLayout();
                // RefreshControlState runs after content changes, so IsLicenseContent already sees
                // the new view.
                if (content != LicenseContent)
                {
                    if (content != null)
                    {
                        toolStripContainer.ContentPanel.Controls.Remove(content);
                    }
                    content = LicenseContent;
                    toolStripContainer.ContentPanel.Controls.Add(content);
                    RefreshControlState();
                    RefreshContent();
                }
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Same switch as SetLicenseContent. When the profiles view is already shown, it is
        /// reloaded instead, which InitializeContext relies on after logon.
        /// </summary>
        private void SetProfilesContent()
        {
            if (ProfilesContent == null)
            {
                ProfilesContent = new ProfilesContent(Connection) { Dock = DockStyle.Fill };
                controlState.SetControlKey(ProfilesContent, "ProfilesContent");
            }

            try
            {
                SuspendLayout();
                if (content != ProfilesContent)
                {
                    if (content != null)
                    {
                        toolStripContainer.ContentPanel.Controls.Remove(content);
                    }
                    content = ProfilesContent;
                    toolStripContainer.ContentPanel.Controls.Add(content);
                    RefreshControlState();
                    RefreshContent();
                }
                else
                {
                    RefreshContent();
                }
            }
            finally
            {
                ResumeLayout();
            }
        }
        #region Profiles

        private void OnAddUserProfile(Object sender, EventArgs e)
        {
            // The menu item does nothing while disconnected or before the profiles view exists.
            if (!IsConnected || profilesContent == null) return;
            profilesContent.OnAddUserProfile(sender, e);
        }

        private void OnEditUserProfile(Object sender, EventArgs e)
        {
            if (!IsConnected || profilesContent == null) return;
            profilesContent.OnEditUserProfile(sender, e);
        }

        private void OnEditWatcherSettings(Object sender, EventArgs e)
        {
            if (!IsConnected || profilesContent == null) return;
            profilesContent.OnEditWatcherSettings(sender, e);
        }

        private void OnLockMonths(Object sender, EventArgs e)
        {
            if (!IsConnected || profilesContent == null) return;
            profilesContent.OnLockMonths(sender, e);
        }
        #endregion

        #region Extras         
        private void OnExtrasOptions(Object sender, EventArgs e)
        {
            try
            {
                using (TelnoRoOptionsDialog dialog = new TelnoRoOptionsDialog(Connection))
                {
                    // The shown view reloads only when the dialog ends with OK.
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        RefreshContent();
                    }
                }
            }
            catch (Exception x)
            {
                ApplicationHelper.ShowException(this, null, x);
            }
        }

        private void OnExtrasLicenses(Object sender, EventArgs e)
        {
            try
            {
                using (var dialog = new ApplicationLicenseDialog(Connection, ApplicationHelper.Principal.Value))
                {
                    dialog.ShowDialog(this);
                    // Reloads whatever the dialog result, since license entry has no OK check
                    // here.
                    RefreshContent();
                }
            }
            catch (Exception x)
            {
                ApplicationHelper.ShowException(this, null, x);
            }
        }
        #endregion Extras

        #region License
        public void OnEditAddLicense(Object sender, EventArgs e)
        {
            // The license view exists only after it has been shown once, so before that this
            // command does nothing.
            if (!IsConnected || licenseContent == null) return;
            licenseContent.OnAddLicense(sender, e);
        }

        public void OnEditRemoveLicense(Object sender, EventArgs e)
        {
            if (!IsConnected || licenseContent == null) return;
            licenseContent.OnRemoveLicense(sender, e);
        }

        private void OnShowLicenseContent(Object sender, EventArgs e)
        {
            SetLicenseContent();
        }

        private void OnShowProfilesContent(Object sender, EventArgs e)
        {
            SetProfilesContent();
        }
        #endregion

        #region Handle messages

        /// <summary>
        /// Loads work models for the single user in the message and shows the dialog without an
        /// owner. DialogResult is true only on OK, and only then are the edited models saved. If
        /// saving throws, DialogResult stays true and the error is shown.
        /// </summary>
        public void Handle(NavigateToEditWorkdayModels message)
        {
            try
            {
                var existingModels = Factory.WorkModelService.LoadUserWorkModels(Connection, new List<Guid> { message.UserId });
                var dialog = new WorkModelDialog(Connection, existingModels);

                message.DialogResult = dialog.ShowDialog()
                    == DialogResult.OK;

                if (message.DialogResult)
                {
                    Factory.WorkModelService.SaveUserWorkModels(Connection, message.UserId,
                        dialog.Workmodels);

                    message.DialogResult = true;
                }
            }
            catch (Exception x)
            {
                ApplicationHelper.ShowException(this, null, x);
            }
        }

        #endregion

        #region FileMenu

        /// <summary>
        /// Clears RememberUser, then restarts the application. Without the registry service, it
        /// returns and does not restart.
        /// </summary>
        private void OnReLogon(object sender, EventArgs e)
        {
			var clientRegistry = PrilaVia.Utils.IoC.IoC.Kernel.Get<IClientRegistry>();
            if (clientRegistry == null)
            {
                return;
            }
    		
            clientRegistry.RememberUser = false;

            Application.Restart();
        }

        #endregion

    }
}
