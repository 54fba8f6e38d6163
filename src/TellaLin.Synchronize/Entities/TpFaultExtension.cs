/*
 * Turns a sync fault into display text. Codes 1000 and 1002 map to localized resource strings, and
 * any other code returns the fault's own Reason.
 */
using TellaLin.Synchronize.Resources;
using TellaLin.Synchronize.TorroNor;

namespace TellaLin.Synchronize.Entities
{
	public static class TpFaultExtension
	{
		public static string TranslateFaultReason(this TpSyncFault fault)
		{
			return fault.ErrorCode switch
			{
				1000 => Resource.Error_NoValidAccessCode,
				1002 => Resource.Error_TooManyRequests,
				_ => fault.Reason
			};
		}
	}
}
