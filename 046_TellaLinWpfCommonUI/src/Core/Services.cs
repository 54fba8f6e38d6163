/*
 * Declares three delegate types, each taking an action that is handed a service client or contract
 * to run calls against.
 */
using System;

namespace TellaLin.Wpf.Common.UI.Core
{
	/// <summary>
	/// Unlike the other two delegates, this action receives the concrete client class rather than
	/// an interface.
	/// </summary>
	public delegate void AuthenticationServiceDelegate(Action<TellaLin.Wpf.Common.UI.AuthenticationService.TpAuthenticationServiceClient> serviceCall);

	public delegate void LoggingServiceDelegate(Action<TellaLin.Wpf.Common.UI.TimeEntryLoggingService.ITimeEntryLoggingService> serviceCall);

	public delegate void TimeEntryServiceDelegate(Action<TellaLin.Wpf.Common.UI.TimeEntryService.ITimeEntryService> serviceCall);
}
