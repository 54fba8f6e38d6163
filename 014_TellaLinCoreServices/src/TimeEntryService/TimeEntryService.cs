/*
 * Deletes and saves stored time entries for the signed-in user through the business-layer Factory,
 * one method per operation. Each method checks a permission with Evaluate, returns early on a
 * fault or on missing input, and runs the business calls inside ExecuteSafeCall. Both save paths
 * validate the entry before saving it and report the outcome through a TimeEntrySaveResult.
 */
using System;
using System.Linq;
using Factory = TellaLin.Business.Factory;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Dao;
using TellaLin.Dao.TimeEntries;

namespace TellaLin.Core.Services.TimeEntryService
{
    public class TimeEntryService : TpAuthenticationService, ITimeEntryService
    {
        public void DeleteTimeEntries(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "timeEntries@manage");
            if (fault != null)
            {
                return;
            }
            // A null or empty id array ends the call with no fault and no business call.
            if (timeEntryIds == null || timeEntryIds.Length == 0)
            {
                return;
            }
            fault = ExecuteSafeCall(() => Factory.TimeEntryService.DeleteTimeEntries(connection, timeEntryIds.ToList()));
        }

        public TimeEntrySaveResult ValidateAndSaveTimeEntry(out TpFault fault, TpAuthentication authentication, TimeEntrySaveDto timeEntry)
        {
            // This cast value is what callers receive on every path that never reaches
            // SaveTimeEntry: failed authentication, a null DTO, or a delegate that stops early.
            TimeEntrySaveResult saveResult = (TimeEntrySaveResult)(-1);
            ITellaLinConnection connection = Evaluate(authentication, out fault, "timeEntries@manage");
            if (fault != null)
            {
                return saveResult;
            }
            // A null DTO returns the initial value with a null fault, so callers cannot tell it
            // apart from a failure by the fault alone.
            if (timeEntry == null)
            {
                return saveResult;
            }
            fault = ExecuteSafeCall(
                delegate
                {
                    ITimeEntry entry;
                    if (timeEntry.IsNew)
                    {
                        // New entries are built only from the DTO and IdentityId; existing ones
                        // are loaded by Id and then overlaid with the DTO's values.
                        entry = TimeEntryMapping.ToTimeEntry(timeEntry, IdentityId);
                    }
                    else
                    {
                        entry = Factory.TimeEntryService.LoadTimeEntry(connection, timeEntry.Id);
                        TimeEntryMapping.EnrichTimeEntry(entry, timeEntry);
                    }
                    Factory.TimeEntryService.ValidateTimeEntry(connection, entry, false);
                    // saveResult is a local, not a parameter, so the delegate can capture it and
                    // pass it as an out argument.
                    Factory.TimeEntryService.SaveTimeEntry(connection, entry, true, out saveResult);
                }
            );
            return saveResult;
        }

        public TimeEntrySaveResult ValidateAndSaveRestrictedTimeEntry(out TpFault fault, TpAuthentication authentication, TimeEntryRestrictedSaveDto timeEntry)
        {
            TimeEntrySaveResult saveResult = (TimeEntrySaveResult)(-1);
            ITellaLinConnection connection = Evaluate(authentication, out fault, "timeEntries@restrictedEdit");
            if (fault != null)
            {
                return saveResult;
            }
            if (timeEntry == null)
            {
                return saveResult;
            }
            fault = ExecuteSafeCall(
                delegate
                {
                    // The restricted path always loads an existing entry by Id and has no IsNew
                    // branch, so it can change entries but never create one.
                    var entry = Factory.TimeEntryService.LoadTimeEntry(connection, timeEntry.Id);
                    TimeEntryMapping.EnrichTimeEntry(entry, timeEntry);
                    Factory.TimeEntryService.ValidateTimeEntry(connection, entry, false);
                    Factory.TimeEntryService.SaveTimeEntry(connection, entry, true, out saveResult);
                }
            );
            return saveResult;
        }
    }
}
