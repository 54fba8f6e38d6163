/*
 * Wraps the outcome of each event-based reporting service call so that subscribers can read the
 * service's fault and its typed return value from one object. The generic base holds the raw
 * results array, reading the fault from its first slot and the return value from its last. Each
 * derived class only fixes the return type for one operation of IReportingService and passes its
 * four arguments straight to the base. Both getters first let AsyncCompletedEventArgs check for an
 * error or cancellation, so the array is read only after a call that finished normally.
 */
using System;
using System.ComponentModel;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Core.Wcf.Client.ReportingService
{
    /// <summary>
    /// Outcome of an event-based reporting call: results holds the fault first and the return
    /// value last, as the client's OnEnd methods build it.
    /// </summary>
    public class ReportingCompletedEventArgs<T> : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Raw output of the completed call, held by reference as given, so both getters see
        /// whatever the array holds when they are read.
        /// </summary>
        private readonly object[] results;

        /// <summary>
        /// Stores results without checking it and hands error, cancellation and user state to the
        /// base class, which exposes them as Error, Cancelled and UserState. On a failed or
        /// cancelled call results may be null, because neither getter reaches the array in that
        /// case.
        /// </summary>
        public ReportingCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// Typed view of slot 0: a null slot yields a null fault, while an empty or null array
        /// throws.
        /// </summary>
        public TpFault fault
        {
            get
            {
                // Throws TargetInvocationException wrapping Error when the call failed, or
                // InvalidOperationException when it was cancelled, before the array is touched.
                RaiseExceptionIfNecessary();
                return (TpFault)results[0];
            }
        }

        public T Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                // Reading the last slot rather than a fixed index keeps the return value reachable
                // when the array carries extra out values between the fault and the result. For
                // example, with three elements [fault, projectTimes, list], Length - 1 is 2 and
                // the list is returned. The array must hold at least two elements when T is not
                // TpFault; with one element both properties read slot 0.
                return (T)results[results.Length - 1];
            }
        }
    }

    /// <summary>
    /// GetDailySummariesAnonymizedCompletedEventArgs uses the same list type, yet each operation
    /// keeps its own class.
    /// </summary>
    public class GetDailySummariesCompletedEventArgs : ReportingCompletedEventArgs<System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDailySummaryDto>>
    {
        public GetDailySummariesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState)
        {
        }
    }

    public class GetMonthlySummariesCompletedEventArgs : ReportingCompletedEventArgs<System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSummaryDto>>
    {
        public GetMonthlySummariesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState)
        {
        }
    }

    public class GetYearlySummariesCompletedEventArgs : ReportingCompletedEventArgs<System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportYearlySummaryDto>>
    {
        public GetYearlySummariesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState)
        {
        }
    }

    public class GetDailySummariesAnonymizedCompletedEventArgs : ReportingCompletedEventArgs<System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDailySummaryDto>>
    {
        public GetDailySummariesAnonymizedCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState)
        {
        }
    }

    public class GetReportActiveTimeEntriesCompletedEventArgs : ReportingCompletedEventArgs<System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportActiveTimeEntryDto>>
    {
        public GetReportActiveTimeEntriesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState)
        {
        }
    }

    public class GetReportTimeEntriesUserBasedCompletedEventArgs : ReportingCompletedEventArgs<System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportTimeEntryDto>>
    {
        public GetReportTimeEntriesUserBasedCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState)
        {
        }
    }

    /// <summary>
    /// IReportingService gives this operation a second out value, projectTimes. These args expose
    /// only the fault and the last slot, so a value stored between them in results is not reachable
    /// through their properties.
    /// </summary>
    public class GetReportTimeEntriesProjectBasedCompletedEventArgs : ReportingCompletedEventArgs<System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportTimeEntryDto>>
    {
        public GetReportTimeEntriesProjectBasedCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState)
        {
        }
    }

    public class GetReportProjectTimesCompletedEventArgs : ReportingCompletedEventArgs<System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectTimeDto>>
    {
        public GetReportProjectTimesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState)
        {
        }
    }

    public class GetReportDSGVOInfoCompletedEventArgs : ReportingCompletedEventArgs<System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDSGVOInfoDto>>
    {
        public GetReportDSGVOInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState)
        {
        }
    }

    public class GetReportCustomersCompletedEventArgs : ReportingCompletedEventArgs<System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportCustomerDto>>
    {
        public GetReportCustomersCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState)
        {
        }
    }

    public class GetReportProjectsCompletedEventArgs : ReportingCompletedEventArgs<System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectDto>>
    {
        public GetReportProjectsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState)
        {
        }
    }

    public class GetReportUsersCompletedEventArgs : ReportingCompletedEventArgs<System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportUserDto>>
    {
        public GetReportUsersCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState)
        {
        }
    }

    public class GetUserAttendanceCompletedEventArgs : ReportingCompletedEventArgs<System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportAttendanceDto>>
    {
        public GetUserAttendanceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState)
        {
        }
    }

    public class GetSalaryTimesCompletedEventArgs : ReportingCompletedEventArgs<System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSalaryTimeDto>>
    {
        public GetSalaryTimesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState)
        {
        }
    }

    /// <summary>
    /// Shares its result type with GetSalaryTimesCompletedEventArgs. Per the interface, the two
    /// operations differ only in their inputs: a month plus a user group Guid here, versus a month
    /// plus a user search there.
    /// </summary>
    public class ExportSalaryTimesCompletedEventArgs : ReportingCompletedEventArgs<System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSalaryTimeDto>>
    {
        public ExportSalaryTimesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState)
        {
        }
    }

    public class GetReportUserGroupsCompletedEventArgs : ReportingCompletedEventArgs<System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportUserGroupDto>>
    {
        public GetReportUserGroupsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState)
        {
        }
    }

    public class GetAuditFieldModificationsCompletedEventArgs : ReportingCompletedEventArgs<System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportAuditFieldModificationDto>>
    {
        public GetAuditFieldModificationsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState)
        {
        }
    }

    /// <summary>
    /// The only value-type result in this set, so the cast in Result unboxes. A null last slot
    /// throws NullReferenceException instead of yielding null.
    /// </summary>
    public class SanityCompletedEventArgs : ReportingCompletedEventArgs<System.DateTime>
    {
        public SanityCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState)
        {
        }
    }
}
