using System.Linq.Expressions;
using TellaLin.Enums;

namespace TellaLin.Core.Services.TimeEntryLoggingService.Mappings
{
	public static partial class ActiveTimeEntryMapping
	{
	}
}
