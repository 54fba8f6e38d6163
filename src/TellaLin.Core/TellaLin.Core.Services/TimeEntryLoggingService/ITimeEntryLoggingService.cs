/*
 * Request-reply WCF contract for the stopwatch. It reads the caller's running entry or searches
 * those of others, starts work or a break, ends or cancels logging, and saves an edited running
 * entry. It also locks and unlocks the session and reads or saves logging settings. Every
 * operation returns its failure through the leading out TpFault, and the implementation gives null
 * results when that fault is set; all but Sanity take a TpAuthentication.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.Core.Services.TimeEntryLoggingService
{
    [ServiceContract]
    public interface ITimeEntryLoggingService
    {
        [OperationContract]
        ActiveTimeEntryDto GetActiveTimeEntry(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        List<ActiveTimeEntryDto> SearchActiveTimeEntries(out TpFault fault, TpAuthentication authentication, ActiveTimeEntrySearchDto searchDto);

        /// <summary>
        /// Passing Guid.Empty as projectId lets the service pick the project from settings or from
        /// the last one used; todayEntries comes back as an empty list when the call fails.
        /// </summary>
        [OperationContract]
        ActiveTimeEntryDto StartWorkTimeLogging(out TpFault fault, TpAuthentication authentication, Guid projectId, Guid? taskId, string description, DateTime? startTime, out List<TimeEntryDto> todayEntries);

        [OperationContract]
        ActiveTimeEntryDto StartBreakTimeLogging(out TpFault fault, TpAuthentication authentication);

        /// <summary>
        /// committedWorkTime is the work time reported by ending the entry, and is null when the
        /// call fails.
        /// </summary>
        [OperationContract]
        ActiveTimeEntryDto EndLogging(out TpFault fault, TpAuthentication authentication, DateTime? endTime, out TimeSpan? committedWorkTime, out List<TimeEntryDto> todayEntries);

        [OperationContract]
        void CancelLogging(out TpFault fault, TpAuthentication authentication);

        /// <summary>
        /// The full DTO needs logging@manage, while the restricted save DTO below needs only
        /// logging@access.
        /// </summary>
        [OperationContract]
        ActiveTimeEntryDto ValidateAndSaveActiveTimeEntry(out TpFault fault, TpAuthentication authentication, ActiveTimeEntryDto activeTimeEntry);

        [OperationContract]
        ActiveTimeEntryDto ValidateAndSaveRestrictedActiveTimeEntry(out TpFault fault, TpAuthentication authentication, TimeEntryRestrictedSaveDto activeTimeEntry);

        [OperationContract]
        void LockSession(out TpFault fault, TpAuthentication authentication, DateTime? lockTime);

        [OperationContract]
        ActiveTimeEntryDto UnlockSession(out TpFault fault, TpAuthentication authentication, DateTime? unlockTime);

        [OperationContract]
        void SaveLoggingSettings(out TpFault fault, TpAuthentication authentication, LoggingSettingsDto settingsDto);

        [OperationContract]
        List<LoggingSettingsDto> SearchLoggingSettings(out TpFault fault, TpAuthentication authentication, UserSearchDto searchDto);

        /// <summary>
        /// May return a partly filled context together with a fault.
        /// </summary>
        [OperationContract]
        LoggingContextDto GetLoggingContext(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        DateTime Sanity(out TpFault fault);
    }
}
