/*
 * Prepares time entries for storage and fills in their worktime figures. RecalcCompleteTimeentry
 * loads the user's workday model for the logon date and recomputes the duration from the
 * timestamps. It then passes the entry to CalcWorktime, which sets the unfactored, factored and
 * budget worktime according to the entry's usage type. CalcWorktime finally derives DurationAsDay,
 * using the regular workday instead of a short-time one for absences. SaveTimeEntry rejects
 * entries without a project, adjusts overnight break time, recomputes the duration and hands the
 * entry to InternalSaveTimeEntry. Every dependency below is set once in the constructor.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using Ninject;
using System;
using System.Collections.Generic;
using TellaLin.Business.DataAccess;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Core;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.CustomerService;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Interfaces.HolidayService;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    public partial class TimeEntryService : BusinessServiceBase, ITimeEntryService
    {
        /// <summary>
        /// Each dependency property is assigned only in the constructor, either from the matching
        /// argument or, when that is null, from Factory or the IoC kernel.
        /// </summary>
        protected ISummaryService SummaryService { get; }

        protected ISummaryServiceCache SummaryServiceCache { get; }

        protected IWorkModelService WorkModelService { get; }

        protected IUserService UserService { get; }

        protected IUserServiceCache UserServiceCache { get; }

        protected IHolidayService HolidayService { get; }

        protected IProjectService ProjectService { get; }

        protected ICustomerService CustomerService { get; }

        protected IConfigurationProvider ConfigurationProvider { get; }

        protected ITimeEntryStorage TimeEntryStorage { get; }

        protected IApprovalStorage ApprovalStorage { get; }

        protected IProjectStorage ProjectStorage { get; }

        protected ICustomerStorage CustomerStorage { get; }

        protected ICustomFieldService CustomFieldService { get; }

        protected IDocumentService DocumentService { get; }

        /// <summary>
        /// Registers the service as a kernel singleton and adds a Func binding that resolves it
        /// only when invoked; because of the singleton scope, every call to that Func yields the
        /// same instance.
        /// </summary>
        public static void InitBinding()
        {
            PrilaVia.Utils.IoC.IoC.Kernel.Bind<ITimeEntryService>().To<TimeEntryService>().InSingletonScope();
            PrilaVia.Utils.IoC.IoC.Kernel.Bind<Func<ITimeEntryService>>().ToMethod(ctx => () => PrilaVia.Utils.IoC.IoC.Kernel.Get<ITimeEntryService>());
        }

        /// <summary>
        /// Passes null for every argument, so each dependency falls back to its Factory or kernel
        /// default, and the base class also receives a null transaction function.
        /// </summary>
        public TimeEntryService()
            : this(null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null)
        { }

        /// <summary>
        /// Fallbacks are resolved here, at construction time, so the kernel bindings and Factory
        /// members they rely on must be available before the service is created.
        /// </summary>
        public TimeEntryService(ISummaryService summaryService, ISummaryServiceCache summaryServiceCache, IWorkModelService workModelService, IUserService userService, IUserServiceCache userServiceCache,
            IHolidayService holidayService, IProjectService projectService, IConfigurationProvider configurationProvider, ITimeEntryStorage timeEntryStorage, IProjectStorage projectStorage,
            ICustomFieldService customFieldService, IDocumentService documentService, ICustomerService customerService, ICustomerStorage customerStorage, IApprovalStorage approvalStorage,
            Func<ITellaLinConnection, ITransaction> transactionFunc)
            : base(null, transactionFunc)
        {
            // Business services
            SummaryService = summaryService ?? Factory.SummaryService;
            SummaryServiceCache = summaryServiceCache ?? PrilaVia.Utils.IoC.IoC.Kernel.Get<ISummaryServiceCache>();
            WorkModelService = workModelService ?? Factory.WorkModelService;
            UserService = userService ?? Factory.UserService;
            UserServiceCache = userServiceCache ?? PrilaVia.Utils.IoC.IoC.Kernel.Get<IUserServiceCache>();
            HolidayService = holidayService ?? Factory.HolidayService;
            ProjectService = projectService ?? Factory.ProjectService;
            CustomerStorage = customerStorage ?? PrilaVia.Utils.IoC.IoC.Kernel.Get<ICustomerStorage>();
            ConfigurationProvider = configurationProvider ?? PrilaVia.Utils.IoC.IoC.Kernel.Get<IConfigurationProvider>();

            TimeEntryStorage = timeEntryStorage ?? PrilaVia.Utils.IoC.IoC.Kernel.Get<ITimeEntryStorage>();
            ProjectStorage = projectStorage ?? PrilaVia.Utils.IoC.IoC.Kernel.Get<IProjectStorage>();
            CustomFieldService = customFieldService ?? PrilaVia.Utils.IoC.IoC.Kernel.Get<ICustomFieldService>();
            DocumentService = documentService ?? PrilaVia.Utils.IoC.IoC.Kernel.Get<IDocumentService>();
            CustomerService = customerService ?? PrilaVia.Utils.IoC.IoC.Kernel.Get<ICustomerService>();
            ApprovalStorage = approvalStorage ?? PrilaVia.Utils.IoC.IoC.Kernel.Get<IApprovalStorage>();
        }

        /// <summary>
        /// Berechent die Arbeitszeiten aus den gegeben Werten (inkl. Timestamps)
        /// und passt die Duration sowie die DurationAsDay an
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public ITimeEntry RecalcCompleteTimeentry(ITellaLinConnection connection, ITimeEntry timeEntry)
        {
            LogService.LogMethodInvocation(GetType(), "CalcWorktime");

            // Daten ermitteln
            var workday = WorkModelService.GetWorkDayModel(connection, timeEntry.UserId, timeEntry.LogonDate);

            // berechnen der Duration aus den Timestamps
            TimeEntryHelper.RecalcDuration(timeEntry);

            // Arbeitszeiten berechnen
            var calcedTimeentry = CalcWorktime(connection, timeEntry, workday);

            // CalcWorktime returns the instance it was given, so the caller's timeEntry is
            // modified in place and is the same object as the result.
            return calcedTimeentry;
        }

        /// <summary>
        /// Berechnet die Arbeitszeiten für gegebenen Timeentry
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="timeEntry"></param>
        /// <param name="workday"></param>
        /// <returns></returns>
        private ITimeEntry CalcWorktime(ITellaLinConnection connection, ITimeEntry timeEntry, IWorkday workday)
        {
            // Every switch branch assigns this value; it is the minute count that later sets
            // DurationAsDay as a share of the planned workday.
            double durationForAsDay;

            switch (timeEntry.Usage)
            {
                // Arbeitszeiteintrag als Zeit oder Tätigkeit
                case TimeEntryType.TimeEntry:
                case TimeEntryType.ProductiveActivity:
                    {
                        // A productive activity that has no worktime and is a duration-type entry
                        // keeps its worktime fields untouched; with a value of 0, DurationAsDay
                        // becomes 0 whenever the workday has planned work time.
                        if (timeEntry.Usage == TimeEntryType.ProductiveActivity
                            && timeEntry.WorkTime100 == 0 && TimeEntryHelper.IsDurationEntry(timeEntry))
                        {
                            durationForAsDay = 0;
                            break;
                        }

                        // Negative results are clamped to 0. For example, Duration100 480,
                        // BreakTime100 30 and CutTime100 0 give 450 minutes; with WorktimeFactor
                        // 1.25, WorkTime100 becomes 562.5.
                        var minutes = Math.Max(0, timeEntry.Duration100 - timeEntry.BreakTime100 - timeEntry.CutTime100);
                        timeEntry.UnfactoredWorktime100 = minutes;
                        timeEntry.WorkTime100 = minutes * timeEntry.WorktimeFactor;
                        timeEntry.BudgetWorktime100 = minutes * timeEntry.BudgetFactor;
                        durationForAsDay = minutes;

                        // When the cut time covers the whole duration (within 0.01), the entry is
                        // turned into a BreakEntry and its break time is cleared, because only
                        // break entries may carry cut time.
                        if (timeEntry.CutTime100 > 0 && Math.Abs(timeEntry.Duration100 - timeEntry.CutTime100) < .01)
                        {
                            timeEntry.Usage = TimeEntryType.BreakEntry; // Nur BreakEntries können die CutTime enthalten.
                            timeEntry.BreakTime100 = 0.0;
                        }

                        break;
                    }

                // Arbeitszeiteintrag als Rufbereitschaft
                case TimeEntryType.StandbyService:
                    {
                        // Standby uses the on-call minutes rather than the logged duration, and
                        // any cut time is dropped.
                        var minutes = Math.Max(0, timeEntry.OnCallService100);
                        timeEntry.WorkTime100 = minutes * timeEntry.WorktimeFactor;
                        timeEntry.BudgetWorktime100 = minutes * timeEntry.BudgetFactor;
                        timeEntry.UnfactoredWorktime100 = minutes;
                        timeEntry.CutTime100 = 0;
                        durationForAsDay = minutes;
                        break;
                    }

                // Arbeitszeiteintrag als Dienstreise
                case TimeEntryType.Travel:
                    {
                        // The charging percentage comes from the combined project/user relation
                        // and falls back to the user's default when no relation is found.
                        var user = UserService.LoadUser(connection, timeEntry.UserId);

                        var relation = ProjectService.GetCombinedUserRelation(connection, timeEntry.ProjectId, timeEntry.UserId);

                        var profitFactor = relation?.ChargingJourneyTime ?? user.DefaultChargingJourneyTime;

                        // The percentage is divided by 100. For example, 120 driving minutes with
                        // factors of 1 and a percentage of 50 give WorkTime100 and
                        // BudgetWorktime100 of 60, while UnfactoredWorktime100 stays 120.
                        var minutes = Math.Max(0, timeEntry.DrivingTime100);
                        timeEntry.WorkTime100 = minutes * timeEntry.WorktimeFactor * profitFactor / 100;
                        timeEntry.BudgetWorktime100 = minutes * timeEntry.BudgetFactor * profitFactor / 100;
                        timeEntry.UnfactoredWorktime100 = minutes;
                        timeEntry.CutTime100 = 0;
                        durationForAsDay = minutes;
                        break;
                    }

                // Alle andere Tätigkeiten (Sonstiges) 
                default:
                    {
                        // All other usages count no worktime, and their whole Duration100 feeds
                        // DurationAsDay.
                        timeEntry.WorkTime100 = 0;
                        timeEntry.BudgetWorktime100 = 0;
                        timeEntry.UnfactoredWorktime100 = 0;
                        timeEntry.BreakTime100 = 0;
                        if (timeEntry.Usage != TimeEntryType.BreakEntry)
                        {
                            // Only BreakEntries can contain CutTime100.
                            // Take over CutTime100 in this case.
                            timeEntry.CutTime100 = 0;
                        }
                        durationForAsDay = timeEntry.Duration100;
                        break;
                    }
            }

            // Leave-to-overtime and overtime-to-leave entries return before DurationAsDay is
            // touched, so they keep whatever value they already had.
            if (timeEntry.TaskId == SystemProjects.LEAVE_TO_OVERTIME_TASKID || timeEntry.TaskId == SystemProjects.OVERTIME_TO_LEAVE_TASKID)
                return timeEntry;

            // For absence-like entries on a short-time day, the regular workday replaces the
            // reduced one, so their DurationAsDay is measured against the full day.
            workday = AdjustWorkdayInShortTimeWork(timeEntry, workday);

            // With no planned work time, an existing non-zero DurationAsDay is kept, otherwise
            // EstimatedFractionOfDay is used. Otherwise the minutes are capped at the planned
            // time: with 480 planned, 240 minutes and FractionOfDay 1 the result is 0.5, and 600
            // minutes give 1.
            timeEntry.DurationAsDay = workday.EstimatedWorkTime == 0 ?
                                        timeEntry.DurationAsDay == 0 ? workday.EstimatedFractionOfDay : timeEntry.DurationAsDay :
                                        (Math.Min(workday.EstimatedWorkTime, durationForAsDay) / workday.EstimatedWorkTime) * (1d / workday.FractionOfDay);

            return timeEntry;
        }

        /// <summary>
        /// Kürzt bzw. ignoriert eine templateWorkday in ShortTime Arbeitstagen
        /// - Urlaube und Sonderarbeitszeiten werden durch ShortTime nie gekürzt
        /// </summary>
        /// <param name="timeEntry"></param>
        /// <param name="workday"></param>
        /// <returns></returns>
        private IWorkday AdjustWorkdayInShortTimeWork(ITimeEntry timeEntry, IWorkday workday)
        {
            // Applied to absences, leave and sickness
            if (timeEntry.IsLeave || timeEntry.IsTakeOvertime || timeEntry.IsSpecialLeave || timeEntry.IsPublicHoliday
                || timeEntry.IsSickness || timeEntry.IsSicknessNotPaid || timeEntry.IsAbsence)
            {
                // Discharge Short worktime for vacations
                if (workday.IsShortTimeWorkToday)
                    workday = workday.RegularWorkday;
            }
            // Entries that are not absences, and absences on days without short-time work, receive
            // the workday they were given.
            return workday;
        }

        /// <summary>
        /// Verschiebt die LogoffTime um einen Tag nach vorne, wenn diese kleiner ist, als die LogonTime.
        /// Dies bedeutet in der regel dass die nachtschicht um 0 Uhr beginnt
        /// </summary>
        /// <param name="timeEntry">Zu korrigierende LogTime</param>
        private static void AdjustTimeEntry(ITimeEntryEssentials timeEntry)
        {
            // Leere LogoffTime (Datenbank -> DateTime) sind immer 01.01.0001 00:00
            if (TypeHelper.IsEmpty(timeEntry.LogoffTime))
                return;

            // A logoff earlier than the logon is treated as falling on the next day: the day after
            // the logon date is merged with the logoff value, so logon 22:00 with logoff 06:00
            // ends at 06:00 the following day.
            if (timeEntry.LogoffTime < timeEntry.LogonTime)
                timeEntry.LogoffTime = timeEntry.LogonTime.Date.AddDays(1).MergeDateTime(timeEntry.LogoffTime);
        }


        public List<ITimeEntry> SaveTimeEntry(ITellaLinConnection connection, ITimeEntry timeEntry, bool calculateSummary, out TimeEntrySaveResult saveResult)
        {

            // An entry without a project is rejected before anything is changed: saveResult is set
            // to Error and an empty list is returned.
            if (timeEntry.ProjectId == Guid.Empty)
            {
                saveResult = TimeEntrySaveResult.Error;

                return new List<ITimeEntry>();

            }

            // Runs before the duration is recalculated so overnight entries get the duration
            // up to the moved logoff time.
            AdjustBreaktimeForOvernightEntries(timeEntry);
            // This must follow the break adjustment so that the recomputed duration reflects the
            // adjusted times.
            TimeEntryHelper.RecalcDuration(timeEntry); // wird auch in RecalcCompleteTimeentry aufgerufen. 

            // The prepared entry and the calculateSummary flag are passed on, and both the
            // returned list and saveResult come from InternalSaveTimeEntry.
            return InternalSaveTimeEntry(connection, timeEntry, calculateSummary, out saveResult);
        }
    }
}
