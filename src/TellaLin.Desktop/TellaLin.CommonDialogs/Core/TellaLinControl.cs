namespace TellaLin.CommonDialogs.Core
{
    using System;
    using System.Windows.Input;
    using TellaLin.Core.Services.AuthenticationService.Dto;
    using TellaLin.Core.Wcf.Client;
    using TellaLin.Locale;
    using TellaLin.Module.Infrastructure.DatabaseProvider;

    /// <summary>
    /// Base user control working on a TellaLin connection.
    /// </summary>
    public class TellaLinControl : LocalizedControl
    {
        public TellaLinControl()
        {
        }

        public TellaLinControl(string localizationSource)
            : base(localizationSource)
        {
        }

        public TellaLinControl(ITellaLinConnection connection)
        {
            Connection = connection;
        }

        public ITellaLinConnection Connection { get; set; }

        public bool IsConnected
        {
            get { return Connection != null; }
        }

        /// <summary>Runs a service call; false when it threw (the message is in StaticServiceCallHelper.Error).</summary>
        protected bool SecuredWebCall(object service, Action call) => StaticServiceCallHelper.SecuredWebCall(service, call);

        /// <summary>True when the call succeeded without a fault; a control has no retry, so retryCommand is not used.</summary>
        protected bool EvaluateFault(bool webServiceSuccess, TpFault fault, ICommand retryCommand, TpAuthentication authentication) =>
            StaticServiceCallHelper.EvaluateFault(webServiceSuccess, fault, authentication);
    }
}
