using System.Linq.Expressions;
using TellaLin.Core.Data.TpWcfServices.ServiceRefEntryPoint.Api.TimeEntryLogging.LoggingService;
using TellaLin.Core.ServicesConfig;
using TellaLin.Enums;
using TellaLin.Utils.Logging;
using TpBusinessInterfaces;
using TpEntityInterfaces.TimeEntry.Logging;

namespace TellaLin.Core.Services.TimeEntryLoggingService.Mappings
{
	public static partial class ActiveTimeEntryMapping
	{
	}
}
