/*
 * Extends the startup profile view model for logon with licensing and connection checks. It hands
 * the client application keys to the base and takes the licensing service from a factory. It
 * derives the display name and the unknown-connection flag from the provider's default connection,
 * treating an Unknown database type as no connection. Setting LoginMode to Upgrade runs a
 * licensing query, and if an upgrade is needed it publishes a delayed navigation event carrying
 * the current authentication.
 */
using System;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Business.Client;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.LicensingService;
using TellaLin.Enums.Core;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.MVVM.EventAggregation;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Wpf.Common.UI.ViewModels;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public class LogonViewModel : StartupUserProfileViewModel
    {
        #region private members

        /// <summary>
        /// This factory is invoked on every read of LicensingService, not cached.
        /// </summary>
        private readonly Func<LicensingServiceDelegate> licensingService;

        #endregion
        #region Construction and Initialization
        

        /// <summary>
        /// Only the licensing factory gets a fallback in this class; the other null arguments go to
        /// the base unchanged.
        /// </summary>
        public LogonViewModel()
            : this(null, null, null, null, null)
        {
            
        }

        public LogonViewModel(Func<AuthenticationServiceDelegate> authenticationServiceFunc, 
                              Func<UserProfileServiceDelegate> userProfileServiceFunc, 
                              Func<TellaLin.Core.Wcf.Client.LicensingServiceDelegate> licensingServiceFunc,
                              IClientRegistry clientRegistry,
                              ITechLogService techLogService)
            : base(ClientFactory.ClientApplicationKeys.ToList(), authenticationServiceFunc, userProfileServiceFunc, clientRegistry, techLogService)
        {
            // With no factory given, each call resolves the delegate from the IoC kernel at that
            // moment rather than at construction.
            licensingService = licensingServiceFunc ?? (() => { return IoC.Kernel.Get<TellaLin.Core.Wcf.Client.LicensingServiceDelegate>(); });
        }
        #endregion

        #region Commands
        #endregion

        #region Properties

        #endregion
        #region Public

        #endregion
        #region Business logic

        public TellaLin.Core.Wcf.Client.LicensingServiceDelegate LicensingService { get { return licensingService(); } }
        protected override string DisplayName
        {
            get
            {
                ITellaLinConnection defaultConnection = GetDefaultConnection();
                // Shows "n/a" when GetDefaultConnection filtered the connection out.
                return defaultConnection == null ? "n/a" : defaultConnection.DisplayName;
            }
        }

        /// <summary>
        /// The provider's result is dereferenced directly, so it must not be null. A connection of
        /// Unknown database type is reported as null, so callers only see typed connections.
        /// </summary>
        protected ITellaLinConnection GetDefaultConnection()
        {
            ITellaLinConnection conn = ClientFactory.TelviLiaProvider.GetDefaultConnection();
            
            if (conn.TpDatabaseType == Module.Infrastructure.DatabaseProvider.TpDatabaseType.Unknown)
                conn = null;

            return conn;
        }

        protected override bool UnknownDatabaseConnection
        {
            get
            {
                ITellaLinConnection defaultConnection = GetDefaultConnection();
                // True only for a known-type connection whose connection string is null or empty.
                // An Unknown-type connection gives false, because GetDefaultConnection already
                // turned it into null.
                return defaultConnection != null && string.IsNullOrEmpty(defaultConnection.ConnectionString);
            }
        }

        public override LoginModeType LoginMode
        {
            get { return base.LoginMode; }
            set
            {
                // The base value is stored first, so the mode has already changed before the
                // upgrade query runs.
                base.LoginMode = value;
                if (value == LoginModeType.Upgrade)
                {
                    TpFault tpFault = null;
                    // The product line comes from the registry resolved through the IoC kernel
                    // here, not from the registry passed to the constructor.
                    string[] appKeys = ProductLineHelper.ToApplicationKeys(IoC.Kernel.Get<IClientRegistry>().ProductLine);
                    string errorInfo = string.Empty;
                    bool webResult = false;
                    bool upgradable = false;

                    string version = typeof(LogonViewModel).Assembly.GetName().Version.ToString();

                    // The lambdas write tpFault, webResult and upgradable into these locals, and
                    // the check below reads them. Any value not set by the call keeps its default,
                    // and since upgradable stays false no navigation follows.
                    LicensingService((service) =>
                            {
                                webResult = SecuredWebCall(service,
                                    () =>
                                    {
                                        upgradable = service.IsLicenseUpgradeNeeded(out tpFault, Authentication, appKeys.ToList(), version);
                                    });
                            },
                            ClientSetting.AbsoluteTimeoutIn15Minutes, false );

                    // Navigation needs both a passing fault evaluation and a positive upgrade
                    // answer. errorInfo is filled by the evaluation but not used afterwards here.
                    if (StaticServiceCallHelper.EvaluateFault(tpFault, webResult, ref errorInfo) && upgradable)
                    {
                        DispatchDelayed(() =>
                            {
                                NavigateToUpgradeOffer navToUpgradeOfferEvent = new NavigateToUpgradeOffer(Authentication);
                                EventAggregator.PublishMessage(navToUpgradeOfferEvent);
                            });
                    }
                }
            }
        }
        #endregion
        #region Event handling

        #endregion
    }
}
