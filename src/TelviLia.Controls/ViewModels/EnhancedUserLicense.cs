using System;
using TellaLin.Core.Services.LicensingService.Dto;
using TellaLin.MVVM.ViewModels;
using TellaLin.MVVM.EventAggregation;
using TellaLin.MVVM.Controller;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>
    ///     Represents a <see cref="UserLicenseDto"/> enhanced with client specific information.
    /// </summary>
    /// <remarks>
    ///     Whenever the information changes, a dedicated update event is triggered.
    /// </remarks>
    public class EnhancedUserLicense : ViewModelBase
    {
        /// <summary>
        /// Initializes all properties with their default values.
        /// </summary>
        public EnhancedUserLicense()
        : base(Kernel.Instance.EventAggregator)
        {
            // Every new license starts out visible, so a view that filters on IsVisible shows it
            // until something hides it.
            IsVisible = true;
        }

        /// <summary>
        /// The UserId which is associated with this license
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        ///     The LogonName of the associated user.
        /// </summary>
        public string LogonName { get; set; }

        /// <summary>
        ///     The name of the associated user (<see cref="Client.User.UserName"/>).
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        ///     True, when the associated <see cref="Client.User"/> has an inactive profile.
        /// </summary>
        public bool IsUserProfileInactive { get; set; } 

        /// <summary>
        ///    True/False when the license is visible. 
        /// </summary>
        public bool IsVisible
        {
            get 
            { 
                // The value lives in the base class's property store, not in a field, so
                // SetPropertyValue raises the change notification that bindings rely on.
                return GetPropertyValue(() => IsVisible); 
            }
            set 
            { 
                SetPropertyValue(() => IsVisible, value); 
            }
        }

        /// <summary>
        /// Triggers update notifications to inform about the available license counters.
        /// </summary>
        /// <remarks>
        ///     This method should be called after the registry was refreshed.
        /// </remarks>
        public static void RaiseUpdateEvents()
        {
            // raise all available events to ensure that all UI elements are updated
            var eventAggregator = Kernel.Instance.EventAggregator;
            // One message is sent for every edition, whether or not its counter moved, because
            // after a bulk change with PreventUpdateEvents set no single setter has published
            // anything. When an edition property is added, its message has to be added to this
            // list as well.
            eventAggregator.PublishMessage(new TpBILicenseCounterChanged());
            eventAggregator.PublishMessage(new TpProLicenseCounterChanged());
            eventAggregator.PublishMessage(new NorneRexLicenseCounterChanged());
            eventAggregator.PublishMessage(new RentaVioLicenseCounterChanged());
            eventAggregator.PublishMessage(new TpTerminalLicenseCounterChanged());
            eventAggregator.PublishMessage(new TpTerminalLightLicenseCounterChanged());
            eventAggregator.PublishMessage(new TpOnlineLicenseCounterChanged());
            eventAggregator.PublishMessage(new TpOnlineOnlyLicenseCounterChanged());
            eventAggregator.PublishMessage(new NorneRexOnlyLicenseCounterChanged());
            eventAggregator.PublishMessage(new RentaVioOnlyLicenseCounterChanged());
            eventAggregator.PublishMessage(new TpDigitalLicenseCounterChanged());
        }

        #region TellaLin License Counter Properties

        /// <summary>
        /// use TellaLin BI-license
        /// </summary>
        public bool TpBILicensed
        {
            // This getter and setter pattern repeats for every edition below. Only the message
            // type differs, and it has to match the edition, or the wrong counter refreshes.
            get { return GetPropertyValue(() => TpBILicensed); }
            set
            {
                // SetPropertyValue is used as a changed flag here, so setting the same value again
                // publishes nothing. It is called before PreventUpdateEvents is checked, so the
                // value is always stored and the flag only suppresses the message.
                if (SetPropertyValue(() => TpBILicensed, value) && !PreventUpdateEvents) {
                    // This goes through the instance's EventAggregator, the one handed to the base
                    // in the constructor. RaiseUpdateEvents uses the same kernel aggregator, so
                    // both paths reach the same subscribers.
                    EventAggregator.PublishMessage(new TpBILicenseCounterChanged());
                }
            }
        }

        /// <summary>
        /// use TellaLin Pro-license
        /// </summary>
        public bool TpProLicensed
        {
            get { return GetPropertyValue(() => TpProLicensed); }
            set
            {
                if (SetPropertyValue(() => TpProLicensed, value) && !PreventUpdateEvents) {
                    EventAggregator.PublishMessage(new TpProLicenseCounterChanged());
                }
            }
        }


        /// <summary>
        /// use TellaLin Watcher-license
        /// </summary>
        public bool NorneRexLicensed
        {
            get { return GetPropertyValue(() => NorneRexLicensed); }
            set
            {
                if (SetPropertyValue(() => NorneRexLicensed, value) && !PreventUpdateEvents) {
                    EventAggregator.PublishMessage(new NorneRexLicenseCounterChanged());
                }
            }
        }

        /// <summary>
        /// use TellaLin Studio-license
        /// </summary>
        public bool RentaVioLicensed
        {
            get { return GetPropertyValue(() => RentaVioLicensed); }
            set
            {
                if (SetPropertyValue(() => RentaVioLicensed, value) && !PreventUpdateEvents) {
                    EventAggregator.PublishMessage(new RentaVioLicenseCounterChanged());
                }
            }
        }

        /// <summary>
        /// use TellaLin Terminal-license
        /// </summary>
        public bool TpTerminalLicensed
        {
            get { return GetPropertyValue(() => TpTerminalLicensed); }
            set
            {
                if (SetPropertyValue(() => TpTerminalLicensed, value) && !PreventUpdateEvents) {
                    EventAggregator.PublishMessage(new TpTerminalLicenseCounterChanged());
                }
            }
        }

        /// <summary>
        /// use Terminal Light
        /// </summary>
        public bool TpTerminalLightLicensed
        {
            get { return GetPropertyValue(() => TpTerminalLightLicensed); }
            set
            {
                if (SetPropertyValue(() => TpTerminalLightLicensed, value) && !PreventUpdateEvents) {
                    EventAggregator.PublishMessage(new TpTerminalLightLicenseCounterChanged());
                }
            }
        }

        /// <summary>
        ///     use Online
        /// </summary>
        public bool TpOnlineLicensed
        {
            get { return GetPropertyValue(() => TpOnlineLicensed); }
            set
            {
                // TpOnlineLicensed and TpOnlineOnlyLicensed are separate flags with separate
                // messages. Changing one never raises the other's counter event.
                if (SetPropertyValue(() => TpOnlineLicensed, value) && !PreventUpdateEvents) {
                    EventAggregator.PublishMessage(new TpOnlineLicenseCounterChanged());
                }
            }
        }

        /// <summary>
        ///     use Watcher Online, BI Online (OnlineOnly)
        /// </summary>
        public bool TpOnlineOnlyLicensed
        {
            get { return GetPropertyValue(() => TpOnlineOnlyLicensed); }
            set
            {
                if (SetPropertyValue(() => TpOnlineOnlyLicensed, value) && !PreventUpdateEvents) {
                    EventAggregator.PublishMessage(new TpOnlineOnlyLicenseCounterChanged());
                }
            }
        }

        /// <summary>
        /// use Watcher Online
        /// </summary>
        public bool NorneRexOnlyLicensed
        {
            get { return GetPropertyValue(() => NorneRexOnlyLicensed); }
            set
            {
                if (SetPropertyValue(() => NorneRexOnlyLicensed, value) && !PreventUpdateEvents) {
                    EventAggregator.PublishMessage(new NorneRexOnlyLicenseCounterChanged());
                }
            }
        }

        /// <summary>
        /// use Studio Online (StudioOnly)
        /// </summary>
        public bool RentaVioOnlyLicensed
        {
            get { return GetPropertyValue(() => RentaVioOnlyLicensed); }
            set
            {
                if (SetPropertyValue(() => RentaVioOnlyLicensed, value) && !PreventUpdateEvents) {
                    EventAggregator.PublishMessage(new RentaVioOnlyLicenseCounterChanged());
                }
            }
        }

        /// <summary>
        /// use all terminals
        /// </summary>
        public bool TpDigitalLicensed
        {
            get { return GetPropertyValue(() => TpDigitalLicensed); }
            set
            {
                // Like every other edition, the Digital flag refreshes only its own counter, not
                // the counters of the terminal editions it covers.
                if (SetPropertyValue(() => TpDigitalLicensed, value) && !PreventUpdateEvents) {
                    EventAggregator.PublishMessage(new TpDigitalLicenseCounterChanged());
                }
            }
        }

        /// <summary>
        ///     no license
        /// </summary>
        public UserLicenseDto TpOneLicense { get; set; }

        /// <summary>
        ///     no license
        /// </summary>
        public UserLicenseDto TpTenLicense { get; set; }


        #endregion

        #region Overrides of ViewModelBase

        /// <inheritdoc /> 
        public override void Initialize()
        {
            
        }

        /// <inheritdoc /> 
        public override void InitializePage(object extraData)
        {
            
        }

        #endregion

        #region Internal Properties

        /// <summary>
        ///     This should always be <c>false</c> except you want to add/remove lots of user licenses.
        ///     In this case the update event <see cref="RaiseUpdateEvents"/> should be used instead.
        /// </summary>
        public static bool PreventUpdateEvents { get; set; }
        #endregion
    }
}
