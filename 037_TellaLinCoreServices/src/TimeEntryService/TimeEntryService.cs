/*
 * Exposes time-entry operations over the business-layer service. Every operation except Sanity
 * follows the same path. It evaluates the caller's authentication against a named permission and
 * returns early if that yields a fault. Otherwise it runs the business call inside
 * ServiceHelper.ExecuteSafeCall, with a logger that passes exceptions to TechLogService, and takes
 * the fault that call returns. Results leave the lambda through a captured local, so a faulted
 * call returns that local's initial value. Authentication.IdentityId and PrincipalId are read only
 * after Evaluate has produced no fault.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using PrilaVia.Utils.IoC;
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Dao;
using TellaLin.Dao.TimeEntries;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Core.Services.TimeEntryService
{
    public class TimeEntryService : ITimeEntryService
    {
        /// <summary>
        /// Passes three nulls so every dependency is resolved from the IoC container.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public TimeEntryService()
            : this(null, null, null)
        {
        }

        [ExcludeFromCodeCoverage]
        public TimeEntryService(IInternalAuthentication authenticationService = null, TellaLin.Interfaces.TimeEntryService.ITimeEntryService timeEntryService = null, ITechLogService techLogService = null)
        {
            // A null argument falls back to the container, so tests can inject any subset of the
            // three dependencies.
            Authentication = authenticationService ?? IoC.Kernel.Get<IInternalAuthentication>();
            TimeEntryServiceBl = timeEntryService ?? IoC.Kernel.Get<TellaLin.Interfaces.TimeEntryService.ITimeEntryService>();
            TechLogService = techLogService ?? IoC.TechLogService;
        }

        /// <summary>
        /// The business-layer service that every operation delegates to after authentication.
        /// </summary>
        protected TellaLin.Interfaces.TimeEntryService.ITimeEntryService TimeEntryServiceBl { get; private set; }

        protected IInternalAuthentication Authentication { get; private set; }

        protected ITechLogService TechLogService { get; private set; }

        public TimeEntryDto CreateNewTimeEntry(out TpFault fault, TpAuthentication authentication, DateTime date)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@manage");
            if (fault != null)
            {
                return null;
            }
            // Stays null when the safe call faults, so callers get null together with the fault.
            TimeEntryDto retVal = null;
            fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(TimeEntryService), exc),
                () =>
                {
                    // The new entry is created for the authenticated identity, never for a user
                    // chosen by the caller.
                    var timeEntry = TimeEntryServiceBl.CreateNewTimeEntryWithGivenDate(connection, Authentication.IdentityId, date);
                    retVal = timeEntry.ToTimeEntryDto();
                });
            return retVal;
        }

       
        public List<TimeEntryDto> SearchTimeEntries(out TpFault fault, TpAuthentication authentication, TimeEntrySearchDto searchDto)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@access");
            if (fault != null)
            {
                return null;
            }
            // The filter is built with the caller's identity id, which the check below compares
            // against the filter's user.
            var filter = searchDto.ToTimeEntryFilter(Authentication.IdentityId);
            if (filter.FilterUsers || filter.UserId != Authentication.IdentityId)
            {
                // Requesting data not for current identity -> check that caller has permissions to access data from other identities (same as filter permissions for directory service)
                if (!Thread.CurrentPrincipal.IsInRole("core@switchIdentity"))
                {
                    // The permission failure is reported as a fault and no search is run.
                    fault = new TpAuthenticationFault(AuthenticationFailure.PermissionCheckFailed);
                    return null;
                }
            }
            List<TimeEntryDto> retVal = null;
            fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(TimeEntryService), exc),
                () =>
                {
                    var timeEntries = TimeEntryServiceBl.SearchTimeEntries(connection, filter);
                    retVal = timeEntries.Select(t => t.ToTimeEntryDto()).ToList();
                });
            return retVal;
        }

        public void DeleteTimeEntries(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@manage");
            if (fault != null)
            {
                return;
            }
            // A null or empty id list returns without calling the business layer, and fault stays
            // null from the successful evaluation.
            if (timeEntryIds == null || timeEntryIds.Length == 0)
            {
                return;
            }

            fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(TimeEntryService), exc),
                () =>
                {
                    // Entries are deleted in the name of the caller's identity; the array is
                    // copied into a list for the business call.
                    TimeEntryServiceBl.DeleteTimeEntries(connection, Authentication.IdentityId, timeEntryIds.ToList());
                });
        }

        public TimeEntrySaveResult ValidateAndSaveRestrictedTimeEntry(out TpFault fault, TpAuthentication authentication, TimeEntryRestrictedSaveDto timeEntry)
        {
            // The -1 value is returned whenever saving never sets saveResult: an authentication
            // fault, a null input, or an exception before SaveTimeEntry.
            var saveResult = (TimeEntrySaveResult)(-1);
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@restrictedEdit");
            if (fault != null)
            {
                return saveResult;
            }

            // A null input returns the -1 result with a null fault, so callers must check the
            // result and not only the fault.
            if (timeEntry == null)
            {
                return saveResult;
            }

            fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(TimeEntryService), exc),
                () =>
                {
                    var timeEntryForSave = TimeEntryServiceBl.LoadTimeEntry(connection, timeEntry.Id);
                    // The stored entry may belong to either the authenticated principal or the
                    // current identity; any other owner throws, which the safe call reports as the
                    // fault.
                    if (timeEntryForSave.UserId != Authentication.PrincipalId && timeEntryForSave.UserId != Authentication.IdentityId)
                    {
                        throw new DataBelongsToDifferentProfileException();
                    }
                    // Restricted fields are merged onto the loaded entity, so validation and
                    // saving operate on the full stored record.
                    timeEntryForSave.EnrichTimeEntry(timeEntry);

                    // Validation runs before saving, so an invalid entry throws and SaveTimeEntry
                    // is never reached.
                    TimeEntryServiceBl.ValidateTimeEntry(connection, timeEntryForSave, false);
                    TimeEntryServiceBl.SaveTimeEntry(connection, timeEntryForSave, true, out saveResult);
                });
            return saveResult;
        }
        
        /// <summary>
        /// Needs no authentication. It always clears the fault and returns the current time from
        /// TimeHelper.Now, converted to UTC.
        /// </summary>
        public virtual DateTime Sanity(out TpFault fault)
        {
            fault = null;
            return TimeHelper.Now.Invoke().ToUniversalTime();
        }
    } 
}
