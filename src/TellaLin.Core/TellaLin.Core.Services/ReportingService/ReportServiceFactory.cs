/*
 * Copies data-layer interfaces (time entries, users, projects, tasks, customers, summaries, audit
 * records, salary settings, groups) into report DTOs and derives report-only values from them:
 * prices, amounts, surcharge times, totals per work contract and text labels. Each Create method
 * makes a new DTO and passes it to the matching Fill extension, so callers can also refill an
 * instance they already hold. Related DTOs are built first and passed in, so the build order runs
 * upward: a customer before its project, a user, project, task and workday before their time
 * entries, and an audit data log before its object modification before its field modifications.
 * Several fills check roles on Thread.CurrentPrincipal and leave fields at whatever the DTO
 * already holds when a role is missing. Time entry fills hand the surcharge split to
 * TimeEntryHelper.CalculateSurchargedTimes. Summary fills blank out overtime and leave values for
 * the Memorial work contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils;
using MoreLinq;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Organizations;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Security;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services.ReportingService
{
    /// <summary>
    /// Stateless apart from the ambient Thread.CurrentPrincipal, which the role checks read on
    /// every call, so results depend on the principal of the calling thread.
    /// </summary>
    public static class ReportServiceFactory
    {
        /// <summary>
        /// Copies creation and last-update stamps from any audit entity into the shared audit part
        /// of a report DTO; the customer, project, project user, task, user, user group and time
        /// entry fills all call it.
        /// </summary>
        private static void FillAuditData(ReportAuditEntityDto dto, IAuditEntity ae)
        {
            // Without the lastUpdate@access role the method returns before touching the DTO, so
            // the audit fields keep their prior values (defaults on a fresh DTO) rather than being
            // cleared.
            if (!Thread.CurrentPrincipal.IsInRole("lastUpdate@access"))
            {
                return;
            }

            dto.CreatedBy = ae.CreatedBy;
            dto.Created = ae.Created;
            dto.LastUpdateBy = ae.LastUpdateBy;
            dto.LastUpdate = ae.LastUpdate;
            // The display name uses UserName, then LogonName, then an empty string; ?? only skips
            // null, so an empty UserName is kept and does not fall back to LogonName.
            dto.CreatedByUser = ae.CreatedByUser?.UserName ?? ae.CreatedByUser?.LogonName ?? string.Empty;
            dto.LastUpdateByUser = ae.LastUpdateByUser?.UserName ?? ae.LastUpdateByUser?.LogonName ?? string.Empty;
        }

        /// <summary>
        /// Convenience wrapper: creates an empty active-entry DTO and runs
        /// FillReportActiveTimeEntry on it with the same arguments.
        /// </summary>
        public static ReportActiveTimeEntryDto CreateReportActiveTimeEntryDto(
            ITimeEntryBase timeEntry,
            ReportUserDto user,
            ReportProjectDto project,
            ReportTaskDto task,
            ReportCustomerDto customer,
            ReportWorkdayDto workday,
            ITimeEntry bankHoliday,
            IMergedSalaryExport calculationInternals,
            ITimeEntry nextDayBankHoliday,
            IEnumerable<ITimeEntryBase> entriesOnDate)
        {
            var dto = new ReportActiveTimeEntryDto();
            FillReportActiveTimeEntry(
                dto,
                timeEntry,
                user,
                project,
                task,
                customer,
                workday,
                bankHoliday,
                calculationInternals,
                nextDayBankHoliday,
                entriesOnDate);
            return dto;
        }

        /// <summary>
        /// Fills a report row from a time entry that may still be running. Related objects are
        /// attached first because the later price, rounding and work-day values are read back from
        /// dto properties, not from timeEntry. entriesOnDate is passed on to the surcharge
        /// calculation, which enumerates it, so it must not be null. When the entry is an
        /// IActiveTimeEntry the running-state fields are filled as well and IsActiveTimeEntry is
        /// set to true.
        /// </summary>
        public static void FillReportActiveTimeEntry(
            this ReportActiveTimeEntryDto dto,
            ITimeEntryBase timeEntry,
            ReportUserDto user,
            ReportProjectDto project,
            ReportTaskDto task,
            ReportCustomerDto customer,
            ReportWorkdayDto workday,
            ITimeEntry bankHoliday,
            IMergedSalaryExport calculationInternals,
            ITimeEntry nextDayBankHoliday,
            IEnumerable<ITimeEntryBase> entriesOnDate)
        {
            dto.Id = timeEntry.Id;
            dto.IsNew = timeEntry.IsNew;
            // Null related objects become empty DTOs so later property reads on dto.User, dto.Task
            // and dto.Workday don't dereference null. A missing project becomes a placeholder that
            // carries the entry's own text and background colors.
            dto.User = user ?? new ReportUserDto();
            dto.Project = project ?? new ReportProjectDto
            {
                TextColor = timeEntry.TextColor,
                BackgroundColor = timeEntry.BackgroundColor
            };
            // Picks the first relation whose ProjectUserId matches the user's UserId; no match
            // gives null. When the project has no relations, ProjectUser is not assigned at all
            // and keeps its prior value.
            if (!dto.Project.UserRelations.IsNullOrEmpty())
            {
                dto.ProjectUser = dto.Project.UserRelations.FirstOrDefault(ur => ur.ProjectUserId == dto.User.UserId);
            }

            dto.Task = task ?? new ReportTaskDto();
            dto.Customer = customer ?? new ReportCustomerDto();
            dto.Workday = workday ?? new ReportWorkdayDto();

            // Runs before the plain field copies; it only writes audit fields, so its position
            // here does not affect the values that follow.
            FillAuditData(dto, timeEntry);

            dto.ProjectId = timeEntry.ProjectId;
            dto.TaskId = timeEntry.TaskId;
            dto.ProjectUserId = timeEntry.UserId;
            dto.BookingDate = timeEntry.BookingDate;
            dto.LogonTime = timeEntry.LogonTime;
            dto.LogoffTime = timeEntry.LogoffTime;
            dto.IsPaid = timeEntry.IsPaid;
            dto.IsNotInvoiced = timeEntry.IsNotInvoiced;
            dto.Usage = timeEntry.Usage;
            dto.BreakTime100 = timeEntry.BreakTime100;
            dto.Description = timeEntry.Description;
            dto.TimeEntryId = timeEntry.TimeEntryId;
            dto.Worktime100 = timeEntry.WorkTime100;
            dto.WorktimeAsDays = timeEntry.WorkTimeAsDays;
            dto.IsImportant = timeEntry.IsImportant;
            dto.IsOnSite = timeEntry.IsOnSite;
            dto.IsDataPreview = timeEntry.IsDataPreview;
            dto.LeaveAsDays = timeEntry.LeaveAsDays;
            dto.Leave100 = timeEntry.Leave100;
            dto.SickAsDays = timeEntry.SickAsDays;
            dto.Sick100 = timeEntry.Sick100;
            dto.SickNotPaidAsDays = timeEntry.SickNotPaidAsDays;
            dto.SickNotPaid100 = timeEntry.SickNotPaid100;
            dto.DrivingTimeAsDays = timeEntry.DrivingTimeAsDays;
            dto.DrivingTime100 = timeEntry.DrivingTime100;
            dto.TakenOvertimeAsDays = timeEntry.TakenOvertimeAsDays;
            dto.TakenOvertime100 = timeEntry.TakenOvertime100;
            dto.OnCallServiceAsDays = timeEntry.OnCallServiceAsDays;
            dto.OnCallService100 = timeEntry.OnCallService100;
            dto.Days = timeEntry.Days;
            dto.IsVirtual = timeEntry.IsVirtual;
            dto.Duration100 = timeEntry.Duration100;
            // Any non-null bankHoliday entry counts as a holiday for this day; its Description
            // becomes the holiday label and is otherwise an empty string.
            var hasBankHolidayInherited = bankHoliday != null;
            dto.BankHoliday = hasBankHolidayInherited ? bankHoliday.Description : string.Empty;
            dto.IsBankHolidayInherited = hasBankHolidayInherited;
            // A day is non-regular when the work day does not require work or a holiday applies,
            // e.g. HasToWork false, or HasToWork true on a holiday day.
            dto.IsNonRegularWorkday = !dto.HasToWork || hasBankHolidayInherited;
            // The user-level rate wins whenever it is not null. Example: UserPricePerHour null,
            // ProjectPricePerHour 80 gives 80; with CostFactor 1.5 the calculated rate is 120, and
            // 0 if the entry is marked not invoiced.
            dto.PricePerHour = dto.UserPricePerHour ?? dto.ProjectPricePerHour;
            dto.CalculatedPricePerHour = dto.IsNotInvoiced ? 0 : dto.PricePerHour * dto.CostFactor;
            dto.ChargingJourneyTime = dto.UserChargingJourneyTime ?? dto.ProjectChargingJourneyTime;
            dto.MaxWorkingTime = dto.UserMaxWorkingTime ?? dto.ProjectMaxWorkingTime;
            // Checks the project parameter, not dto.Project, so an entry without a project
            // (placeholder above) always gets 0 paid hours. For an order-based project the worked
            // hours are rounded by TimeHelper.Round with the DTO's precision and rounding mode
            // before pricing.
            dto.PaidWorkTime100 = project?.IsOrderBased == true ? PrilaVia.Utils.TimeHelper
                .Round(TimeSpan.FromHours(dto.Worktime100), dto.RoundPrecisionInMinutes, dto.Rounding).TotalHours : 0.0d;
            // Net is paid hours times the calculated rate, rounded to four decimals, e.g. 2.5 h ×
            // 120 = 300. Gross then adds Vat as a percentage of net.
            dto.NetAmount = Math.Round(dto.PaidWorkTime100 * dto.CalculatedPricePerHour, 4);
            dto.GrossAmount = dto.NetAmount * (1 + dto.Vat / 100);

            // ReportActiveTimeEntryDto is accepted where a ReportTimeEntryDto is expected, so the
            // shared surcharge logic fills the night, weekend, holiday, overtime, evening and
            // morning fields. It needs LogonTime, LogoffTime, Worktime100 and BreakTime100, which
            // are assigned above.
            CalculateSurchargedTimes(
                dto,
                hasBankHolidayInherited,
                nextDayBankHoliday != null,
                timeEntry,
                dto.EstimatedWorkTime,
                entriesOnDate,
                calculationInternals);

            dto.LogonLatitude = timeEntry.LogonLatitude;
            dto.LogonLongitude = timeEntry.LogonLongitude;
            dto.LogonGeoAccuracy = timeEntry.LogonGeoAccuracy;
            dto.LogonGeoAddress = timeEntry.LogonGeoAddress;
            dto.LogoffLatitude = timeEntry.LogoffLatitude;
            dto.LogoffLongitude = timeEntry.LogoffLongitude;
            dto.LogoffGeoAccuracy = timeEntry.LogoffGeoAccuracy;
            dto.LogoffGeoAddress = timeEntry.LogoffGeoAddress;
            dto.LogonOrigin = timeEntry.LogonOrigin;
            dto.LogoffOrigin = timeEntry.LogoffOrigin;
            dto.CutTime100 = timeEntry.CutTime100;

            // Core time boundaries are built with TimeHelper.MergeDateTime from the entry's
            // LogonTime and the work day's core time. They stay null when the work day has no core
            // time.
            dto.BeginOfCoreTime = dto.Workday?.BeginOfCoreTime != null
                ? PrilaVia.Utils.TimeHelper.MergeDateTime(dto.LogonTime, dto.Workday.BeginOfCoreTime.Value)
                : (DateTime?)null;
            dto.EndOfCoreTime = dto.Workday?.EndOfCoreTime != null
                ? PrilaVia.Utils.TimeHelper.MergeDateTime(dto.LogonTime, dto.Workday.EndOfCoreTime.Value)
                : (DateTime?)null;

            // Only running entries carry break, lock and current worktime values. The early return
            // keeps IsActiveTimeEntry true here, while every other entry falls through to false.
            if (timeEntry is IActiveTimeEntry ate)
            {
                dto.BreakStartTime = ate.BreakStartTime;
                dto.BreakEndTime = ate.BreakEndTime;
                // DateTime.MinValue is treated as "not locked" and stored as null.
                dto.LockTime = ate.LockTime == DateTime.MinValue ? (DateTime?)null : ate.LockTime;
                dto.CurrentWorktime100 = ate.CurrentWorktime100;
                dto.LoggingState = TimeEntryHelper.GetTimeEntryLoggingState(ate);
                dto.IsActiveTimeEntry = true;
                return;
            }

            dto.IsActiveTimeEntry = false;
        }

        /// <summary>
        /// Wraps FillReportAttendance on a new DTO; the user and attendance arguments must be
        /// non-null because the fill reads them directly.
        /// </summary>
        public static ReportAttendanceDto CreateReportAttendanceDto(
            IReportAttendance attendance,
            ReportUserDto user,
            ReportActiveTimeEntryDto timeEntry,
            ReportDailySummaryDto dailySummary)
        {
            var dto = new ReportAttendanceDto();
            FillReportAttendance(dto, attendance, user, timeEntry, dailySummary);
            return dto;
        }

        public static void FillReportAttendance(this ReportAttendanceDto dto, IReportAttendance attendance, ReportUserDto user, ReportActiveTimeEntryDto timeEntry, ReportDailySummaryDto dailySummary)
        {
            // The attendance row takes its Id and IsNew from the user, not from the attendance
            // record, so rows are keyed by user.
            dto.Id = user.Id;
            dto.IsNew = user.IsNew;
            dto.TimeEntry = timeEntry;
            dto.DailySummary = dailySummary;
            dto.User = user;
            dto.Date = attendance.Date;
            dto.AttendanceState = attendance.AttendanceState;
            dto.IsUserInCoverage = attendance.IsUserInCoverage;
            dto.LastLogOn = attendance.LastLogOn;
            dto.LastLogOff = attendance.LastLogOff;
            dto.SpecialInformation = attendance.SpecialInformation;
            dto.LogonOfNextEntry = attendance.LogonOfNextEntry;
            dto.LogoffOfCurrentEntry = attendance.LogoffOfCurrentEntry;
        }

        /// <summary>
        /// Creates an audit data log DTO. It is the root of the audit chain: object modification
        /// DTOs take it as their parent.
        /// </summary>
        public static ReportAuditDataLogDto CreateReportAuditDataLogDto(IAuditData dataLog)
        {
            var dto = new ReportAuditDataLogDto();
            FillReportAuditDataLog(dto, dataLog);
            return dto;
        }

        public static void FillReportAuditDataLog(this ReportAuditDataLogDto dto, IAuditData dataLog)
        {
            dto.Id = dataLog.Id;
            dto.Time = dataLog.Time;
            dto.StartDate = dataLog.StartDate;
            dto.EndDate = dataLog.EndDate;
            dto.UserAccountType = dataLog.UserAccountType;
            dto.PrincipalId = dataLog.PrincipalId;
            dto.PrincipalName = dataLog.PrincipalName;
            dto.IdentityId = dataLog.IdentityId;
            dto.IdentityName = dataLog.IdentityName;
            dto.Title = dataLog.Title;
            // Descriptions are collapsed so that runs of spaces become single spaces; a null
            // description stays null.
            dto.Description = TrimInside(dataLog.Description);
            dto.GroupId = dataLog.GroupId;
            dto.Origin = dataLog.Origin;
            dto.Fault = dataLog.Fault;
        }

        /// <summary>
        /// Reduces every run of spaces to one space. Example: "a␣␣␣b" becomes "a␣␣b" after one
        /// Replace, since replaced pairs do not overlap, and "a␣b" after the next pass.
        /// </summary>
        private static string TrimInside(string desc)
        {
            // The loop is needed because one Replace pass only halves a run of spaces. The
            // null-conditional makes a null input skip the loop and come back as null.
            while (desc?.Contains("  ") == true)
            {
                desc = desc.Replace("  ", " ");
            }

            return desc;
        }

        /// <summary>
        /// Creates a field-level change DTO linked to its parent object modification DTO, which the
        /// caller must build first.
        /// </summary>
        public static ReportAuditFieldModificationDto CreateReportAuditFieldModificationDto(
            IAuditFieldModification modification,
            ReportAuditObjectModificationDto auditObjectModification)
        {
            var dto = new ReportAuditFieldModificationDto();
            FillReportAuditFieldModification(dto, modification, auditObjectModification);
            return dto;
        }

        /// <summary>
        /// Copies one changed property with raw and display values for before and after, plus type
        /// and foreign-key details.
        /// </summary>
        public static void FillReportAuditFieldModification(
            this ReportAuditFieldModificationDto dto,
            IAuditFieldModification modification,
            ReportAuditObjectModificationDto auditObjectModification)
        {
            dto.AuditObjectModification = auditObjectModification;
            dto.Id = modification.Id;
            dto.FieldModification = modification.Modification;
            dto.OldValue = modification.OldValue;
            dto.NewValue = modification.NewValue;
            dto.OldDisplayValue = modification.OldDisplayValue;
            dto.NewDisplayValue = modification.NewDisplayValue;
            dto.PropertyName = modification.PropertyName;
            dto.FieldDisplayName = modification.DisplayName;
            dto.TypeName = modification.TypeName;
            dto.IsForeignKey = modification.IsForeignKey;
            dto.ForeignType = modification.ForeignType;
        }

        /// <summary>
        /// Creates an object-level change DTO linked to the data log DTO it belongs to; field
        /// modification DTOs then point to this one.
        /// </summary>
        public static ReportAuditObjectModificationDto CreateReportAuditObjectModificationDto(
            IAuditObjectModification modification,
            ReportAuditDataLogDto auditDataLog)
        {
            var dto = new ReportAuditObjectModificationDto();
            FillReportAuditObjectModification(dto, modification, auditDataLog);
            return dto;
        }

        /// <summary>
        /// Copies one modified object and cleans its display name before storing it.
        /// </summary>
        public static void FillReportAuditObjectModification(
            this ReportAuditObjectModificationDto dto,
            IAuditObjectModification modification,
            ReportAuditDataLogDto reportAuditDataLogDto)
        {
            dto.AuditDataLog = reportAuditDataLogDto;
            dto.Id = modification.Id;

            var displayName = modification.DisplayName;
            // The display name is blanked when it is null, repeats the end of the object type
            // (e.g. type "Dao.Customer" with name "Customer"), or parses as a Guid, since such
            // names give no extra information. modification.ObjectType must be non-null here or
            // EndsWith throws.
            if (displayName == null || modification.ObjectType.EndsWith(displayName) || Guid.TryParse(displayName, out _))
            {
                displayName = string.Empty;
            }

            dto.ObjectModification = modification.Modification;
            dto.ObjectType = modification.ObjectType;
            dto.ObjectId = modification.ObjectId;
            dto.ObjectDisplayName = displayName;
            dto.AdditionalInfo = modification.AdditionalInfo;
        }

        /// <summary>
        /// Creates a customer DTO; project DTOs take it as their Customer, so it is built before
        /// them.
        /// </summary>
        public static ReportCustomerDto CreateReportCustomerDto(ICustomer customer)
        {
            var dto = new ReportCustomerDto();
            FillReportCustomer(dto, customer);
            return dto;
        }

        public static void FillReportCustomer(this ReportCustomerDto dto, ICustomer customer)
        {
            // The audit stamps come first, but they don't overlap the customer fields that follow.
            // CustomerId repeats Id below.
            FillAuditData(dto, customer);
            dto.Id = customer.Id;
            dto.IsNew = customer.IsNew;
            dto.CustomerId = customer.Id;
            dto.CustomerName = customer.CustomerName;
            dto.CustomerRefNr = customer.CustomerRefNr;
            dto.Website = customer.Website;
            dto.ContactPerson = customer.ContactPerson;
            dto.ContactPersonJobPosition = customer.ContactPersonJobPosition;
            dto.EMailAddress = customer.EMailAddress;
            dto.PostalAddress = customer.PostalAddress;
            dto.PhoneNumber = customer.PhoneNumber;
            dto.FaxNumber = customer.FaxNumber;
            dto.MobileNumber = customer.MobileNumber;
            dto.Notes = customer.Notes;
            dto.VatRegNo = customer.VatRegNo;
            dto.IsCustomerDeleted = customer.IsCustomerDeleted;
            dto.CustomerCode = customer.CustomerCode;
        }

        /// <summary>
        /// Creates a daily summary DTO. currentOvertime defaults to 0, and summary is optional;
        /// without it the running leave and sick totals are not filled.
        /// </summary>
        public static ReportDailySummaryDto CreateReportDailySummaryDto(IDailyBasedSummary dailySummary, ReportWorkdayDto workday, double currentOvertime = 0, ReportSummaryDto summary = null)
        {
            var dto = new ReportDailySummaryDto();
            FillReportDailySummary(dto, dailySummary, workday, currentOvertime, summary);
            return dto;
        }

        /// <summary>
        /// Maps one day's summary and derives overtime splits, spare time, remaining leave and
        /// totals. The totals depend on dto.WorkContract, which this method does not assign, so the
        /// DTO must already hold the right contract when the switch below runs.
        /// </summary>
        public static void FillReportDailySummary(this ReportDailySummaryDto dto, IDailyBasedSummary dailySummary, ReportWorkdayDto workday, double currentOvertime = 0, ReportSummaryDto summary = null)
        {
            dto.IsNew = dailySummary.IsNew;
            dto.Id = dailySummary.Id;
            dto.Summary = summary;
            dto.Workday = workday;
            dto.CurrentOvertime = currentOvertime;
            dto.Date = dailySummary.Date;
            dto.LogonTime = dailySummary.LogonTime;
            dto.LogoffTime = dailySummary.LogoffTime;
            dto.Description = dailySummary.Description;
            // Overtime is split into a non-negative plus part and a non-negative minus part.
            // Example: Overtime -1.5 gives 0 and 1.5; Overtime 2 gives 2 and 0.
            dto.AbsDailyOvertime = Math.Max(0, dailySummary.Overtime);
            dto.AbsDailyMinustime = Math.Abs(Math.Min(0, dailySummary.Overtime));
            dto.DailyOvertime = dailySummary.Overtime;
            dto.DailyWorktime = dailySummary.Worktime;
            dto.DailySpecialLeave = dailySummary.SpecialLeave;
            dto.DailySpecialLeaveAsDays = dailySummary.SpecialLeaveAsDays;
            dto.DailyBankHoliday = dailySummary.BankHoliday;
            dto.DailyBankHolidayAsDays = dailySummary.BankHolidayAsDays;
            dto.DailySickNotPaid = dailySummary.SickNotPaid;
            dto.DailySickNotPaidAsDays = dailySummary.SickNotPaidAsDays;
            dto.DailySick = dailySummary.Sick;
            dto.DailySickAsDays = dailySummary.SickAsDays;
            dto.DailySickComplete = dailySummary.Sick + dailySummary.SickNotPaid;
            dto.DailySickCompleteAsDays = dailySummary.SickAsDays + dailySummary.SickNotPaidAsDays;
            dto.DailyTakenOvertime = dailySummary.TakenOvertime;
            dto.DailyTakenOvertimeAsDays = dailySummary.TakenOvertimeAsDays;
            dto.DailyLeave = dailySummary.Leave;
            dto.DailyPaidLeave = dailySummary.PaidLeave;
            dto.DailyLeaveAsDays = dailySummary.LeaveAsDays;
            dto.DailyBreaktime = dailySummary.Breaktime;
            dto.DailyAbsence = dailySummary.Absence;
            dto.DailyAbsenceAsDays = dailySummary.AbsenceAsDays;
            dto.DailyUsage = dailySummary.Usage;
            dto.DailyEstimatedWorktime = dailySummary.EstimatedWorktime;
            dto.DailyEstimatedPaidtime = dailySummary.EstimatedPaidtime;
            // Spare time in hours is leave plus sick plus taken overtime plus special leave,
            // without a cap; unpaid sick time is not included.
            dto.DailySpareTime = dto.DailyLeave + dto.DailySick + dto.DailyTakenOvertime + dto.DailySpecialLeave;
            // The day-based spare time is capped at one day. Example: 0.5 leave days plus 0.75
            // sick days gives 1.25, stored as 1.
            dto.DailySpareTimeAsDays = Math.Min(1, dto.DailyLeaveAsDays + dto.DailySickAsDays + dto.DailyTakenOvertimeAsDays + dto.DailySpecialLeaveAsDays);
            dto.LogonTimeUncut = dailySummary.LogonTimeUncut;
            dto.LogoffTimeUncut = dailySummary.LogoffTimeUncut;
            dto.DailyNightSurchargeCoretime = dailySummary.NightSurchargeCoretime;
            dto.DailyNightSurchargeTime = dailySummary.NightSurchargeTime;
            dto.DailySaturdayWorktime = dailySummary.SaturdayWorktime;
            dto.DailySundayWorktime = dailySummary.SundayWorktime;
            dto.DailyPublicHolidayWorktime = dailySummary.PublicHolidayWorktime;
            dto.DailySaturdayWorktimeAm = dailySummary.SaturdayWorktimeAm;
            dto.DailySaturdayWorktimePm = dailySummary.SaturdayWorktimePm;
            dto.DailySurchargedOvertime = dailySummary.SurchargedOvertime;
            dto.DailyOnCallServicetime = dailySummary.OnCallServicetime;
            dto.DailyOnCallServicetimeAsDays = dailySummary.OnCallServicetimeAsDays;
            dto.DailyPaidSick = dailySummary.PaidSick;
            dto.DailyPaidBankHoliday = dailySummary.PaidBankHoliday;
            dto.DailyShortTimeWork = dailySummary.ShortTimeWork;
            dto.DailyWorktimeOffset = dailySummary.WorktimeOffset;
            // Core times are anchored to the summary date here, whereas time entries anchor them
            // to their LogonTime.
            dto.BeginOfCoreTime = dto.Workday?.BeginOfCoreTime != null
                ? PrilaVia.Utils.TimeHelper.MergeDateTime(dto.Date, dto.Workday.BeginOfCoreTime.Value)
                : (DateTime?)null;
            dto.EndOfCoreTime = dto.Workday?.EndOfCoreTime != null
                ? PrilaVia.Utils.TimeHelper.MergeDateTime(dto.Date, dto.Workday.EndOfCoreTime.Value)
                : (DateTime?)null;
            dto.DailyPaidTime = dailySummary.PaidTime;
            dto.DailyCutTime = dailySummary.CutTime;
            dto.DailyRemoteWork = dailySummary.RemoteWork;
            dto.DailyRemoteWorkAsDays = dailySummary.RemoteWorkAsDays;
            dto.DailyEveningSurchargeTime = dailySummary.EveningSurchargeTime;
            dto.DailyMorningSurchargeTime = dailySummary.MorningSurchargeTime;
            dto.FirstDurationEntry = dailySummary.FirstDurationEntry;
            dto.FirstTimeFrameEntry = dailySummary.FirstTimeFrameEntry;
            dto.DailyDurationEntries = dailySummary.DailyDurationEntries;
            dto.DailyTimeFrameEntries = dailySummary.DailyTimeFrameEntries;
            // Running totals are only filled when the monthly summary is given. Remaining leave
            // counts down from the previous balance, e.g. 10 − 3 aggregated = 7. Sick totals count
            // up from the previous aggregate.
            if (summary != null)
            {
                dto.DailyRemainingLeave = summary.PreviousRemainingLeave - dailySummary.AggregatedLeave;
                dto.DailyRemainingLeaveAsDays = summary.PreviousRemainingLeaveAsDays - dailySummary.AggregatedLeaveAsDays;
                dto.DailyAggregatedSick = summary.PreviousAggregatedSick + dailySummary.AggregatedSick;
                dto.DailyAggregatedSickAsDays = summary.PreviousAggregatedSickAsDays + dailySummary.AggregatedSickAsDays;
                dto.DailyAggregatedSickNotPaid = summary.PreviousAggregatedSickNotPaid + dailySummary.AggregatedSickNotPaid;
                dto.DailyAggregatedSickNotPaidAsDays =
                    summary.PreviousAggregatedSickNotPaidAsDays + dailySummary.AggregatedSickNotPaidAsDays;
            }
            dto.DailyProjectName = dailySummary.ProjectName;
            dto.DailyTaskName = dailySummary.TaskName;
            dto.DailyWorktimeAsDays = dailySummary.WorktimeAsDays;
            dto.DailyDurationAsDays = dailySummary.DurationAsDays;
            dto.DailyDrivingTime = dailySummary.DrivingTime;
            dto.DailyOvertimeLimit = dailySummary.OvertimeLimit;
            dto.DailyPaidOvertimeLimit = dailySummary.PaidOvertimeLimit;
            // Null converted-leave values are stored as 0.
            dto.DailyConvertedLeaveAsDays = dailySummary.DailyConvertedLeaveAsDays ?? 0;
            dto.DailyConvertedLeave = dailySummary.DailyConvertedLeave ?? 0;

            // Unlisted contracts leave both total fields unchanged. Taken overtime is part of
            // DailySpareTime, so it is subtracted again and floored at 0, so that time off taken
            // from overtime is not counted as attendance.
            switch (dto.WorkContract)
            {
                case WorkContract.FixedWorkingTime:
                    // Example: worktime 4, leave 2, taken overtime 2 gives spare time 4; max(0, 4
                    // − 2) = 2 is added, for a total of 6 before the bank holiday hours.
                    dto.DailyTotalTime = dto.DailyWorktime + Math.Max(0, dto.DailySpareTime - dto.DailyTakenOvertime) + dto.DailyBankHoliday;
                    dto.DailyEstimatedTotalTime = dto.DailyEstimatedWorktime + dto.DailyBankHoliday;
                    break;
                case WorkContract.HourlyWage:
                    dto.DailyTotalTime = dto.DailyWorktime + Math.Max(0, dto.DailySpareTime - dto.DailyTakenOvertime) + dto.DailyBankHoliday;
                    dto.DailyEstimatedTotalTime = dto.DailyEstimatedWorktime + dto.DailyBankHoliday;
                    break;
                case WorkContract.DailyWage:
                    // Daily wage totals leave out bank holiday hours, both in the actual and in
                    // the estimated total.
                    dto.DailyTotalTime = dto.DailyWorktime + Math.Max(0, dto.DailySpareTime - dto.DailyTakenOvertime);
                    dto.DailyEstimatedTotalTime = dto.DailyEstimatedWorktime;
                    break;
                case WorkContract.Memorial:
                    // Memorial counts only actual work, and takes spare time off the estimated
                    // total instead of adding it to the actual one.
                    dto.DailyTotalTime = dto.DailyWorktime;
                    dto.DailyEstimatedTotalTime = dto.DailyEstimatedWorktime - dto.DailySpareTime;
                    break;
            }

            // Runs after every derived value is set, so for Memorial it overrides core times, the
            // overtime figures and the remaining leave computed above.
            if (dto.WorkContract == WorkContract.Memorial)
            {
                dto.BeginOfCoreTime = null;
                dto.EndOfCoreTime = null;
                dto.DailyOvertime = 0;
                dto.AbsDailyOvertime = 0;
                dto.AbsDailyMinustime = 0;
                dto.CurrentOvertime = 0;
                dto.DailyRemainingLeave = null;
                dto.DailyRemainingLeaveAsDays = 0;
            }
        }

        /// <summary>
        /// Creates the personal-data info DTO for a user; workModel and its CurrentWorkModel must
        /// be non-null.
        /// </summary>
        public static ReportDSGVOInfoDto CreateReportDSGVOInfoDto(ReportUserDto user, IWorkModels workModel, List<ReportLeadingUserDto> leadingUsers)
        {
            var dto = new ReportDSGVOInfoDto();
            FillReportDSGVOInfo(dto, user, workModel, leadingUsers);
            return dto;
        }

        /// <summary>
        /// Takes only weekly hours and work days from the current work model, plus the list of
        /// leading users passed in.
        /// </summary>
        public static void FillReportDSGVOInfo(this ReportDSGVOInfoDto dto, ReportUserDto user, IWorkModels workModel, List<ReportLeadingUserDto> leadingUsers)
        {
            dto.Id = user.Id;
            dto.IsNew = user.IsNew;
            dto.User = user;
            dto.HoursPerWeek = workModel.CurrentWorkModel.HoursPerWeek;
            dto.WorkdaysPerWeek = workModel.CurrentWorkModel.WorkdaysPerWeek;
            dto.LeadingUsers = leadingUsers;
        }

        /// <summary>
        /// Creates a DTO describing one leading user together with the user they cover; both users
        /// must be non-null.
        /// </summary>
        public static ReportLeadingUserDto CreateReportLeadingUserDto(ICoreUser coreUser, UserRights rights, ICoreUser coveredUser)
        {
            var dto = new ReportLeadingUserDto();
            FillReportLeadingUser(dto, coreUser, rights, coveredUser);
            return dto;
        }

        /// <summary>
        /// Copies the leading user's identity, their rights and the covered user's identity.
        /// </summary>
        public static void FillReportLeadingUser(this ReportLeadingUserDto dto, ICoreUser coreUser, UserRights rights, ICoreUser coveredUser)
        {
            dto.Id = coreUser.UserId;
            dto.IsNew = coreUser.IsNew;
            dto.UserId = coreUser.UserId;
            dto.LogonName = coreUser.LogonName;
            dto.UserName = coreUser.UserName;
            dto.Email = coreUser.Email;
            // This second assignment wins, so the final Id is coreUser.Id, while UserId keeps
            // coreUser.UserId.
            dto.Id = coreUser.Id;
            dto.Rights = rights;
            dto.CoveredUserId = coveredUser.UserId;
            dto.CoveredLogonName = coveredUser.LogonName;
            dto.CoveredUserName = coveredUser.UserName;
            dto.CoveredEmail = coveredUser.Email;
        }

        /// <summary>
        /// Copies address and contact data of an organization unit into the Orga fields. A null
        /// unit returns at once and leaves the existing values untouched, which the user group
        /// fallbacks rely on.
        /// </summary>
        public static void FillReportOrganizationUnit(this ReportOrganizationUnitDto dto, IOrganizationUnit unit)
        {
            if (unit == null)
            {
                return;
            }

            dto.OrgaPhoneNumber = unit.PhoneNumber;
            dto.OrgaFaxNumber = unit.FaxNumber;
            dto.OrgaMobileNumber = unit.MobileNumber;
            dto.OrgaEmail = unit.Email;
            dto.OrgaPostcode = unit.Postcode;
            dto.OrgaCity = unit.City;
            dto.OrgaCountry = unit.Country;
            dto.OrgaStreet = unit.Street;
            dto.OrgaStreetNumber = unit.StreetNumber;
            dto.OrgaAddressAddition = unit.AddressAddition;
            dto.OrgaCompanyNo = unit.CompanyNo;
            dto.OrgaRoomNo = unit.RoomNo;
            dto.OrgaPostalAddress = unit.PostalAddress;
        }

        /// <summary>
        /// Copies only the two tax numbers; kept apart from the address fill because user groups
        /// may take tax data from a different unit than their address.
        /// </summary>
        public static void FillReportOrganizationUnitTaxData(this ReportOrganizationUnitDto dto, IOrganizationUnit unit)
        {
            if (unit == null)
            {
                return;
            }

            dto.OrgaTaxConsultantNo = unit.TaxConsultantNo;
            dto.OrgaTaxClientNo = unit.TaxClientNo;
        }

        /// <summary>
        /// Creates a project DTO with its customer, task list and user relations. timeOverview,
        /// reportingDate and visualSettings are optional.
        /// </summary>
        public static ReportProjectDto CreateReportProjectDto(IProject project, ReportCustomerDto coveredCustomer, IProjectTimeOverview timeOverview = null,
            DateTime? reportingDate = null, IVisualSettings visualSettings = null)
        {
            var dto = new ReportProjectDto();
            FillReportProject(dto, project, coveredCustomer, timeOverview, reportingDate, visualSettings);
            return dto;
        }

        /// <summary>
        /// Maps a project, builds its task and user-relation DTOs, decides whether the current
        /// principal covers the project and applies pool times and per-project defaults. The
        /// principal must be a TellaLinPrincipal.
        /// </summary>
        public static void FillReportProject(this ReportProjectDto dto, IProject project, ReportCustomerDto coveredCustomer, IProjectTimeOverview timeOverview = null,
            DateTime? reportingDate = null, IVisualSettings visualSettings = null)
        {
            dto.Id = project.Id;
            dto.IsNew = project.IsNew;
            dto.Customer = coveredCustomer;
            dto.ReportingDate = reportingDate;
            dto.Id = project.Id;
            dto.ProjectId = project.ProjectId;
            dto.ParentProjectId = project.ParentProjectId;
            dto.ProjectOwnerId = project.ProjectOwnerId;
            dto.ProjectOwner = project.ProjectOwner?.UserName;
            dto.Currency = project.Currency;
            dto.ProjectPricePerHour = project.PricePerHour;
            dto.Vat = project.Vat;
            dto.TextColor = project.TextColor;
            dto.BackgroundColor = project.BackgroundColor;
            dto.ProjectName = project.ProjectName;
            dto.ProjectDescription = project.ProjectDescription;
            dto.ProjectLifeCycle = project.ProjectLifeCycle;
            dto.IsProjectTimeLimited = project.IsProjectTimeLimited;
            // DateTime.MinValue means "no date" and is stored as null.
            dto.StartDate = project.StartDate == DateTime.MinValue ? (DateTime?)null : project.StartDate;
            dto.EndDate = project.EndDate == DateTime.MinValue ? (DateTime?)null : project.EndDate;
            // Each task DTO is stamped with this project's Id through the overload, whatever
            // ProjectId the task carries. A null task list becomes an empty list, so the
            // DefaultTask lookup below does not fail.
            dto.TaskList =
                project.TaskList?.Select(t => CreateReportTaskDto(t, project.Id)).ToList()
                ?? new List<ReportTaskDto>();
            dto.ProjectAvailability = project.ProjectAvailability;
            // A null relation list becomes an empty list; time entry fills later pick their
            // ProjectUser from these relations.
            dto.UserRelations = project.UserRelations?.Select(CreateReportProjectUserDto).ToList()
                                ?? new List<ReportProjectUserDto>();
            dto.ProjectMaxWorkingTime = project.MaxWorkingTime;
            dto.IsProjectMaxWorkingTimeExceedable = project.IsMaxWorkingTimeExceedable;
            dto.RoundPrecisionInMinutes = project.RoundPrecisionInMinutes;
            dto.Rounding = project.Rounding;
            dto.YellowTrafficLight = project.YellowTrafficLight;
            dto.RedTrafficLight = project.RedTrafficLight;
            dto.ProjectChargingJourneyTime = project.ChargingJourneyTime;
            dto.ManualProjectState = project.ManualProjectState;
            dto.ProjectStateDescription = project.ProjectStateDescription;
            dto.DontInheritCommonTasks = project.DontInheritCommonTasks;
            dto.IsOrderBased = project.IsOrderBased;
            dto.Account = project.Account;
            dto.CostCenter = project.CostCenter;
            dto.OrderType = project.OrderType;
            dto.ContractId = project.ContractId;
            dto.PlaceOfServiceProvision = project.PlaceOfServiceProvision;
            dto.ProjectCustomerId = project.CustomerId;
            dto.ProjectCode = project.ProjectCode;
            dto.FurtherAccountingDetails = project.FurtherAccountingDetails;
            // This is a direct cast, so the current principal must be a TellaLinPrincipal, or an
            // InvalidCastException is thrown.
            var principal = (TellaLinPrincipal)Thread.CurrentPrincipal;
            // The project is in coverage for administrators, for its owner, or, for private
            // projects only, for a user related as project admin whose IsAllowedToUseProject is
            // true; a null flag counts as false.
            dto.IsProjectInCoverage = principal.IsInRole("core@administrate")
                || project.ProjectOwnerId == principal.LogonUserId
                || (project.ProjectAvailability == ProjectAvailability.Private && project.UserRelations != null
                    && project.UserRelations.Any(ur =>
                        ur.UserId == principal.LogonUserId
                        && ur.IsAllowedToUseProject.GetValueOrDefault()
                        && ur.MemberType == ProjectMemberType.ProjectAdmin));
            // IsProjectTimeSet tells consumers whether the pool and hour fields come from an
            // overview; without one those fields keep their prior values.
            if (timeOverview != null)
            {
                dto.IsProjectTimeSet = true;
                dto.SharedPool = timeOverview.SharedPool;
                dto.PrivatePool = timeOverview.PrivatePool;
                dto.ScheduledWork = timeOverview.ScheduledWork;
                dto.HoursWorked = timeOverview.HoursWorked;
                dto.AvailableWork = timeOverview.AvailableWork;
            }
            else
            {
                dto.IsProjectTimeSet = false;
            }

            // Matched by TaskId, which FillReportTask sets to the task's Id; when no task matches,
            // DefaultTask is null.
            dto.DefaultTask = dto.TaskList.FirstOrDefault(t => t.TaskId == project.DefaultTaskId);
            // Each flag uses the project's own value, then the visual settings default, and
            // otherwise keeps the DTO's current value.
            dto.IsDescriptionMandatory = project.IsDescriptionMandatory ?? visualSettings?.DefaultIsDescriptionMandatory ?? dto.IsDescriptionMandatory;
            dto.ShowAccountingDetails = project.ShowAccountingDetails ?? visualSettings?.DefaultShowAccountingDetails ?? dto.ShowAccountingDetails;
            // Audit data is filled last, after the tasks and relations, which run their own audit
            // fills.
            FillAuditData(dto, project);
            dto.HasProjectTimesApproval = project.HasProjectTimesApproval.GetValueOrDefault();
        }

        /// <summary>
        /// Creates a per-user project time DTO linked to its project, project user relation and
        /// user DTOs.
        /// </summary>
        public static ReportProjectTimeDto CreateReportProjectTimeDto(IProjectTime projectTime, ReportProjectDto project, ReportProjectUserDto projectUser, ReportUserDto user)
        {
            var dto = new ReportProjectTimeDto();
            FillReportProjectTime(dto, projectTime, project, projectUser, user);
            return dto;
        }

        public static void FillReportProjectTime(this ReportProjectTimeDto dto, IProjectTime projectTime, ReportProjectDto project, ReportProjectUserDto projectUser, ReportUserDto user)
        {
            dto.Id = projectTime.Id;
            dto.IsNew = projectTime.IsNew;
            dto.ProjectUser = projectUser;
            dto.Project = project;
            dto.User = user;
            // projectTime is already read directly above, so these null-conditionals only cover
            // null property values: missing hours become 0 and a missing pool type gets the fixed
            // default.
            dto.UserScheduledWork = projectTime?.ScheduledWork ?? 0;
            dto.PoolType = projectTime?.PoolType ?? "S";
            dto.Date = projectTime?.Date;
            dto.UserHoursWorked = projectTime?.HoursWorked ?? 0;
            dto.UserAvailableWork = projectTime?.AvailableWork ?? 0;
        }

        /// <summary>
        /// Creates a project-user relation DTO; FillReportProject calls it through a method group
        /// for every relation.
        /// </summary>
        public static ReportProjectUserDto CreateReportProjectUserDto(IProjectUserRelation projectUser)
        {
            var dto = new ReportProjectUserDto();
            FillReportProjectUser(dto, projectUser);
            return dto;
        }

        /// <summary>
        /// Carries the user-level overrides (rate, max working time, journey time) that time entry
        /// fills prefer over project values.
        /// </summary>
        public static void FillReportProjectUser(this ReportProjectUserDto dto, IProjectUserRelation projectUser)
        {
            dto.Id = projectUser.Id;
            dto.IsNew = projectUser.IsNew;
            dto.UserProjectId = projectUser.ProjectId;
            dto.ProjectUserId = projectUser.UserId;
            dto.IsAllowedToUseProject = projectUser.IsAllowedToUseProject;
            dto.UserPricePerHour = projectUser.PricePerHour;
            dto.UserMaxWorkingTime = projectUser.MaxWorkingTime;
            dto.UserCustomerId = projectUser.CustomerId;
            dto.UserChargingJourneyTime = projectUser.ChargingJourneyTime;
            FillAuditData(dto, projectUser);
        }

        /// <summary>
        /// Merges the per-user and the global salary export settings into one DTO; either one may
        /// be null and is then skipped.
        /// </summary>
        public static ReportSalaryExportDto CreateReportSalaryExport(IMergedSalaryExport salary, IGlobalSalaryExport globalSalary)
        {
            var dto = new ReportSalaryExportDto();
            FillReportSalaryExport(dto, salary);
            FillReportSalaryExport(dto, globalSalary);
            return dto;
        }

        /// <summary>
        /// Copies wage type numbers and shift boundaries. IsNew is forced to false and Id becomes
        /// the salary's UserId.
        /// </summary>
        public static void FillReportSalaryExport(this ReportSalaryExportDto dto, IMergedSalaryExport salary)
        {
            if (salary == null)
            {
                return;
            }

            dto.Id = salary.UserId;
            dto.IsNew = false;
            // Shift boundaries are stored as hours of the day, e.g. a start of 22:30 becomes 22.5.
            dto.NightShiftStartTime = salary.NightShiftStartTime.TotalHours;
            dto.NightShiftEndTime1 = salary.NightShiftEndTime1.TotalHours;
            dto.NightShiftEndTime2 = salary.NightShiftEndTime2.TotalHours;
            dto.SaturdaySplitTime = salary.SaturdaySplitTime.TotalHours;
            dto.FixedSalaryTypeNo = salary.FixedSalaryTypeNo;
            dto.TemporaryHourlyWageTypeNo = salary.TemporaryHourlyWageTypeNo;
            dto.HourlyWageTypeNo = salary.HourlyWageTypeNo;
            dto.SicknessTypeNo = salary.SicknessTypeNo;
            dto.LeaveTypeNo = salary.LeaveTypeNo;
            dto.SpecialLeaveTypeNo = salary.SpecialLeaveTypeNo;
            dto.PaidOvertimeTypeNo = salary.PaidOvertimeTypeNo;
            dto.OfficialBankHolidayTypeNo = salary.OfficialBankHolidayTypeNo;
            dto.SaturdayWorkAmTypeNo = salary.SaturdayWorkAmTypeNo;
            dto.SaturdayWorkPmTypeNo = salary.SaturdayWorkPmTypeNo;
            dto.SundayWorkTypeNo = salary.SundayWorkTypeNo;
            dto.NightShiftTypeNo = salary.NightShiftTypeNo;
            dto.NightShiftCoreTypeNo = salary.NightShiftCoreTypeNo;
            dto.OvertimeTypeNo = salary.OvertimeTypeNo;
            dto.OnCallServiceTypeNo = salary.OnCallServiceTypeNo;
            dto.ShortTimeWorkTypeNo = salary.ShortTimeWorkTypeNo;
            dto.PaidOfficialBankHolidayTypeNo = salary.PaidOfficialBankHolidayTypeNo;
            dto.SicknessNotPaidTypeNo = salary.SicknessNotPaidTypeNo;
            dto.EveningShiftEndTime = salary.EveningShiftEndTime.TotalHours;
            dto.EveningShiftStartTime = salary.EveningShiftStartTime.TotalHours;
            dto.EveningShiftTypeNo = salary.EveningShiftTypeNo;
            dto.MorningShiftEndTime = salary.MorningShiftEndTime.TotalHours;
            dto.MorningShiftStartTime = salary.MorningShiftStartTime.TotalHours;
            dto.MorningShiftTypeNo = salary.MorningShiftTypeNo;
        }

        /// <summary>
        /// Fills the statistic type numbers from the global settings.
        /// </summary>
        public static void FillReportSalaryExport(this ReportSalaryExportDto dto, IGlobalSalaryExport salary)
        {
            if (salary == null)
            {
                return;
            }

            // A type number is exported only when its Checked flag is set; otherwise the field is
            // an empty string rather than null.
            dto.StatisticLeaveAsDaysTypeNo = salary.StatisticLeaveAsDaysTypeNoChecked ? salary.StatisticLeaveAsDaysTypeNo : string.Empty;
            dto.StatisticRemainingLeaveAsDaysTypeNo = salary.StatisticRemainingLeaveAsDaysTypeNoChecked ? salary.StatisticRemainingLeaveAsDaysTypeNo : string.Empty;
            dto.StatisticSickAsDaysTypeNo = salary.StatisticSickAsDaysTypeNoChecked ? salary.StatisticSickAsDaysTypeNo : string.Empty;
            dto.StatisticWorkAccountTypeNo = salary.StatisticWorkAccountTypeNoChecked ? salary.StatisticWorkAccountTypeNo : string.Empty;
        }

        /// <summary>
        /// Creates one salary time line for a user, date and salary type. days is optional and
        /// defaults to null.
        /// </summary>
        public static ReportSalaryTimeDto CreateReportSalaryTimeDto(ReportUserDto user, DateTime reportedDate, TellaLin.Enums.Reporting.SalaryType salaryType, string costCenter, string bookingAccount, string personnelNumber, double time, double? hourlyWage, double? days = null)
        {
            var dto = new ReportSalaryTimeDto();
            FillReportSalaryTime(dto, user, reportedDate, salaryType, costCenter, bookingAccount, personnelNumber, time, hourlyWage, days);
            return dto;
        }

        public static void FillReportSalaryTime(this ReportSalaryTimeDto dto, ReportUserDto user, DateTime reportedDate, TellaLin.Enums.Reporting.SalaryType salaryType, string costCenter, string bookingAccount, string personnelNumber, double time, double? hourlyWage, double? days)
        {
            dto.User = user;
            dto.ReportedDate = reportedDate;
            dto.SalaryType = salaryType;
            // A null cost center becomes an empty string; booking account and personnel number are
            // stored as given.
            dto.CostCenter = costCenter ?? string.Empty;
            dto.BookingAccount = bookingAccount;
            dto.PersonnelNumber = personnelNumber;
            dto.Time = time;
            dto.Days = days;
            // Only a positive wage is kept. Null, 0 or a negative value is stored as null, since a
            // lifted comparison with null is false.
            dto.HourlyWage = hourlyWage > 0 ? hourlyWage : null;
        }

        /// <summary>
        /// Creates a monthly summary DTO with country and district names, the yearly summary and
        /// the work model.
        /// </summary>
        public static ReportSummaryDto CreateReportSummaryDto(ISummary summary, ICountry country, IDistrict district, ReportYearlySummaryDto yearlySummary, ReportWorkModelDto workModel)
        {
            var dto = new ReportSummaryDto();
            FillReportSummary(dto, summary, country, district, yearlySummary, workModel);
            return dto;
        }

        /// <summary>
        /// Maps a monthly summary, fills a paid time fallback by contract, computes totals and
        /// blanks overtime and leave for Memorial. Throws ArgumentOutOfRangeException for an
        /// unknown contract, but only when PaidTime is null.
        /// </summary>
        public static void FillReportSummary(this ReportSummaryDto dto, ISummary summary, ICountry country, IDistrict district, ReportYearlySummaryDto yearlySummary, ReportWorkModelDto workModel)
        {
            dto.Id = summary.Id;
            dto.IsNew = summary.IsNew;
            dto.YearlySummary = yearlySummary;
            dto.WorkModel = workModel;
            dto.Id = summary.Id;
            dto.Month = summary.Month;
            dto.Year = summary.Year;
            dto.EstimatedWorktimePerMonth = summary.EstimatedWorktime;
            dto.EstimatedPaidtimePerMonth = summary.EstimatedPaidtime;
            dto.Overtime = summary.Overtime;
            dto.CalculatedOvertime = summary.CalculatedOvertime;
            dto.Breaktime = summary.Breaktime;
            dto.Drivetime = summary.Drivetime;
            dto.Sparetime = summary.Sparetime;
            dto.Worktime = summary.Worktime;
            dto.TakenOvertime = summary.TakenOvertime;
            dto.Leave = summary.Leave;
            dto.PaidLeave = summary.PaidLeave;
            dto.LeaveAsDays = summary.LeaveAsDays;
            dto.SpecialLeave = summary.SpecialLeave;
            dto.SpecialLeaveAsDays = summary.SpecialLeaveAsDays;
            dto.Sick = summary.Sick;
            dto.SickAsDays = summary.SickAsDays;
            dto.PaidSick = summary.PaidSick;
            dto.SickNotPaid = summary.SickNotPaid;
            dto.SickNotPaidAsDays = summary.SickNotPaidAsDays;
            dto.SickComplete = summary.Sick + summary.SickNotPaid;
            dto.SickCompleteAsDays = summary.SickAsDays + summary.SickNotPaidAsDays;
            dto.TotalOvertime = summary.TotalOvertime;
            dto.Locked = summary.Locked;
            dto.Date = summary.Date;
            dto.OvertimeCutMode = summary.OvertimeCutMode;
            dto.IsPaidOvertimeCalculated = summary.IsPaidOvertimeCalculated;
            dto.PaidOvertime = summary.PaidOvertime;
            dto.DecreasePaidTime = summary.DecreasePaidTime;
            dto.MissingHourCompensation = summary.MissingHourCompensation;
            dto.RegionId = summary.DistrictId;
            dto.CountryId = summary.CountryId;
            dto.MaximumOvertime = summary.MaximumOvertime;
            dto.OvertimeStartsAt = summary.OvertimeStartsAt;
            dto.BankHoliday = summary.BankHoliday;
            dto.BankHolidayAsDays = summary.BankHolidayAsDays;
            dto.PaidBankHoliday = summary.PaidBankHoliday;
            dto.EstimatedWorkdaysPerMonth = summary.EstimatedWorkdays;
            dto.PreviousMonthOvertime = summary.PreviousMonthOvertime;
            dto.WorkContract = summary.WorkContract;
            dto.PaidTime = summary.PaidTime;
            // Must run before the fallback below replaces PaidTime: it records that no stored
            // value existed, so the paid time is computed rather than entered.
            dto.IsPaidTimeCalculated = !summary.PaidTime.HasValue;
            dto.MaxPaidTime = summary.MaxPaidTime;
            dto.UnpaidTime = summary.UnpaidTime;
            dto.WagePayment = summary.WagePayment;
            dto.LowerOvertimeLimit = summary.LowerOvertimeLimit;
            dto.CountryName = country != null ? country.Name : string.Empty;
            dto.RegionName = district != null ? district.Name : string.Empty;
            dto.ShortTimeWork = summary.ShortTimeWork;
            // The regular monthly target adds back short-time work. Example: estimated 120 h with
            // 40 h short time gives 160 h.
            dto.EstimatedWorktimePerMonthRegular = summary.EstimatedWorktime + dto.ShortTimeWork;
            dto.SurchargedOvertime = summary.SurchargedOvertime;
            dto.SurchargedCompleteOvertime = summary.SurchargedCompleteOvertime;
            dto.WorktimeOffset = summary.WorktimeOffset;
            dto.NightSurchargeCoreTime = summary.NightSurchargeCoreTime;
            dto.NightSurchargeTime = summary.NightSurchargeTime;
            dto.NightSurchargeTimeComplete = summary.NightSurchargeTimeComplete;
            dto.SaturdayWorkTime = summary.SaturdayWorkTime;
            dto.SundayWorkTime = summary.SundayWorkTime;
            dto.PublicHolidayWorkTime = summary.PublicHolidayWorkTime;
            dto.SaturdayWorkTimeAm = summary.SaturdayWorkTimeAm;
            dto.SaturdayWorkTimePm = summary.SaturdayWorkTimePm;
            dto.CutTime = summary.CutTime;
            dto.RemoteWork = summary.RemoteWork;
            dto.RemoteWorkAsDays = summary.RemoteWorkAsDays;
            dto.EveningSurchargeTime = summary.EveningSurchargeTime;
            dto.MorningSurchargeTime = summary.MorningSurchargeTime;
            dto.PreviousRemainingLeave = summary.PreviousRemainingLeave;
            dto.PreviousRemainingLeaveAsDays = summary.PreviousRemainingLeaveAsDays;
            dto.PreviousAggregatedSick = summary.PreviousAggregatedSick;
            dto.PreviousAggregatedSickAsDays = summary.PreviousAggregatedSickAsDays;
            dto.PreviousAggregatedSickNotPaid = summary.PreviousAggregatedSickNotPaid;
            dto.PreviousAggregatedSickNotPaidAsDays = summary.PreviousAggregatedSickNotPaidAsDays;
            dto.WithinCalcPaidOvertime = summary.WithinCalcPaidOvertime;
            dto.EndCalcPaidOvertime = summary.EndCalcPaidOvertime;
            dto.HasInMonthOvertimeLimit = summary.HasInMonthOvertimeLimit;
            dto.ConvertedLeaveAsDaysMonthly = summary.ConvertedAnnualLeaveAsDays.GetValueOrDefault();
            dto.ConvertedLeaveMonthly = summary.ConvertedAnnualLeave;

            // The fallback depends on the contract: the estimated work time for fixed working
            // time, the actual work time for Memorial, and the estimated paid time for hourly and
            // daily wages.
            var paidTime = dto.PaidTime ?? (dto.WorkContract switch
            {
                WorkContract.FixedWorkingTime => dto.EstimatedWorktimePerMonth,
                WorkContract.Memorial => dto.Worktime,
                WorkContract.HourlyWage => dto.EstimatedPaidtimePerMonth,
                WorkContract.DailyWage => dto.EstimatedPaidtimePerMonth,
                _ => throw new ArgumentOutOfRangeException()
            });
            dto.PaidTime = paidTime;

            // Unlike the daily variant, spare time is added in full here, taken overtime included.
            switch (dto.WorkContract)
            {
                case WorkContract.FixedWorkingTime:
                    dto.TotalTime = dto.Worktime + dto.Sparetime + dto.BankHoliday;
                    dto.EstimatedTotalTimePerMonth = dto.EstimatedWorktimePerMonth + dto.BankHoliday;
                    break;
                case WorkContract.HourlyWage:
                    dto.TotalTime = dto.Worktime + dto.Sparetime + dto.BankHoliday;
                    dto.EstimatedTotalTimePerMonth = dto.EstimatedWorktimePerMonth + dto.BankHoliday;
                    break;
                case WorkContract.DailyWage:
                    dto.TotalTime = dto.Worktime + dto.Sparetime;
                    dto.EstimatedTotalTimePerMonth = dto.EstimatedWorktimePerMonth;
                    break;
                case WorkContract.Memorial:
                    dto.TotalTime = dto.Worktime;
                    dto.EstimatedTotalTimePerMonth = dto.EstimatedWorktimePerMonth - dto.Sparetime;
                    break;
            }

            // Tests summary.WorkContract, the same value copied to dto.WorkContract above. It
            // resets overtime, paid overtime, short-time work and remaining leave after everything
            // else is derived, so no earlier value survives for Memorial.
            if (summary.WorkContract == WorkContract.Memorial)
            {
                dto.EstimatedWorkdaysPerMonth = 0;
                dto.EstimatedPaidtimePerMonth = 0;
                dto.Overtime = 0;
                dto.CalculatedOvertime = 0;
                dto.PreviousMonthOvertime = 0;
                dto.TakenOvertime = 0;
                dto.TotalOvertime = 0;
                dto.OvertimeCutMode = OvertimeCutMode.NoCutOffSavePositiveAllCutOffMinustime;
                dto.IsPaidOvertimeCalculated = false;
                dto.PaidOvertime = 0;
                dto.DecreasePaidTime = 0;
                dto.MissingHourCompensation = 0;
                dto.MaximumOvertime = 0;
                dto.OvertimeStartsAt = 0;
                dto.ShortTimeWork = 0;
                dto.EstimatedWorktimePerMonthRegular = 0;
                dto.SurchargedOvertime = 0;
                dto.SurchargedCompleteOvertime = 0;
                dto.WorktimeOffset = 0;
                dto.PreviousRemainingLeave = null;
                dto.PreviousRemainingLeaveAsDays = 0;
            }
        }

        /// <summary>
        /// Creates a task DTO that keeps the task's own ProjectId.
        /// </summary>
        public static ReportTaskDto CreateReportTaskDto(ITask task)
        {
            var dto = new ReportTaskDto();
            FillReportTask(dto, task);
            return dto;
        }

        /// <summary>
        /// Variant used for a project's task list: the given projectId replaces whatever ProjectId
        /// the task carries.
        /// </summary>
        public static ReportTaskDto CreateReportTaskDto(ITask task, Guid projectId)
        {
            var dto = new ReportTaskDto();
            FillReportTask(dto, task);
            dto.ProjectId = projectId;
            return dto;
        }

        /// <summary>
        /// Maps one task, including the cost factor that time entry pricing multiplies the hourly
        /// rate by.
        /// </summary>
        public static void FillReportTask(this ReportTaskDto dto, ITask task)
        {
            dto.Id = task.Id;
            dto.IsNew = task.IsNew;
            dto.ProjectId = task.ProjectId;
            // TaskId is the task's Id, matching the lookup that FillReportProject uses for
            // DefaultTask.
            dto.TaskId = task.Id;
            dto.TaskNameId = task.TaskNameId;
            dto.TaskDescription = task.Description;
            dto.TaskLifeCycle = task.TaskLifeCycle;
            dto.Usage = task.Usage;
            dto.CostFactor = task.CostFactor;
            dto.TaskCode = task.TaskCode;
            dto.WorktimeFactor = task.WorktimeFactor;
            dto.WorkTypeNo = task.WorkTypeNo;
            dto.OtherTypeNo = task.OtherTypeNo;
            dto.TaskBackgroundColor = task.TaskBackgroundColor;
            dto.BudgetFactor = task.BudgetFactor;
            FillAuditData(dto, task);
        }

        /// <summary>
        /// Wraps FillReportTimeEntry on a new DTO with the same arguments.
        /// </summary>
        public static ReportTimeEntryDto CreateReportTimeEntryDto(ITimeEntry timeEntry,
                                                                  ReportUserDto user,
                                                                  ReportProjectDto project,
                                                                  ReportTaskDto task,
                                                                  ReportCustomerDto customer,
                                                                  ReportWorkdayDto workday,
                                                                  ITimeEntry bankHoliday,
                                                                  IMergedSalaryExport calculationInternals,
                                                                  ITimeEntry nextDayBankHoliday,
                                                                  IEnumerable<ITimeEntryBase> timeEntriesAtDate)
        {
            var dto = new ReportTimeEntryDto();
            FillReportTimeEntry(dto, timeEntry, user, project, task, customer, workday, bankHoliday, calculationInternals, nextDayBankHoliday, timeEntriesAtDate);
            return dto;
        }

        /// <summary>
        /// Same mapping as the active-entry fill, plus factors, budget time, tags, approvals and
        /// the remote-work switch. Pricing here uses the unfactored worktime. timeEntriesAtDate
        /// must be non-null because it is enumerated below.
        /// </summary>
        public static void FillReportTimeEntry(this ReportTimeEntryDto dto,
                                               ITimeEntry timeEntry,
                                               ReportUserDto user,
                                               ReportProjectDto project,
                                               ReportTaskDto task,
                                               ReportCustomerDto customer,
                                               ReportWorkdayDto workday,
                                               ITimeEntry bankHoliday,
                                               IMergedSalaryExport calculationInternals,
                                               ITimeEntry nextDayBankHoliday,
                                               IEnumerable<ITimeEntryBase> timeEntriesAtDate)
        {
            dto.Id = timeEntry.Id;
            dto.IsNew = timeEntry.IsNew;
            dto.User = user ?? new ReportUserDto();
            dto.Project = project ?? new ReportProjectDto
            {
                TextColor = timeEntry.TextColor,
                BackgroundColor = timeEntry.BackgroundColor
            }; if (!dto.Project.UserRelations.IsNullOrEmpty())
            {
                // Same relation match as the active-entry fill: the first relation whose
                // ProjectUserId equals the user's UserId.
                dto.ProjectUser = dto.Project.UserRelations.FirstOrDefault(ur => ur.ProjectUserId == dto.User.UserId);
            }

            dto.Task = task ?? new ReportTaskDto();
            dto.Customer = customer ?? new ReportCustomerDto();
            dto.Workday = workday ?? new ReportWorkdayDto();

            FillAuditData(dto, timeEntry);

            dto.ProjectId = timeEntry.ProjectId;
            dto.TaskId = timeEntry.TaskId;
            dto.ProjectUserId = timeEntry.UserId;
            dto.BookingDate = timeEntry.BookingDate;
            dto.LogonTime = timeEntry.LogonTime;
            dto.LogoffTime = timeEntry.LogoffTime;
            dto.IsPaid = timeEntry.IsPaid;
            dto.IsNotInvoiced = timeEntry.IsNotInvoiced;
            dto.Usage = timeEntry.Usage;
            dto.BreakTime100 = timeEntry.BreakTime100;
            dto.Description = timeEntry.Description;
            dto.TimeEntryId = timeEntry.TimeEntryId;
            dto.Worktime100 = timeEntry.WorkTime100;
            dto.WorktimeAsDays = timeEntry.WorkTimeAsDays;
            dto.IsImportant = timeEntry.IsImportant;
            dto.IsOnSite = timeEntry.IsOnSite;
            dto.IsDataPreview = timeEntry.IsDataPreview;
            dto.LeaveAsDays = timeEntry.LeaveAsDays;
            dto.Leave100 = timeEntry.Leave100;
            dto.SickAsDays = timeEntry.SickAsDays;
            dto.Sick100 = timeEntry.Sick100;
            dto.SickNotPaidAsDays = timeEntry.SickNotPaidAsDays;
            dto.SickNotPaid100 = timeEntry.SickNotPaid100;
            dto.DrivingTimeAsDays = timeEntry.DrivingTimeAsDays;
            dto.DrivingTime100 = timeEntry.DrivingTime100;
            dto.TakenOvertimeAsDays = timeEntry.TakenOvertimeAsDays;
            dto.TakenOvertime100 = timeEntry.TakenOvertime100;
            dto.OnCallServiceAsDays = timeEntry.OnCallServiceAsDays;
            dto.OnCallService100 = timeEntry.OnCallService100;
            dto.WorktimeFactor = timeEntry.WorktimeFactor;
            dto.BudgetFactor = timeEntry.BudgetFactor;
            dto.UnfactoredWorktime100 = timeEntry.UnfactoredWorktime100;
            // Budget time is rounded only for order-based projects (checked on the project
            // parameter); otherwise the entry's raw value is kept, not 0.
            dto.BudgetWorktime100 = project?.IsOrderBased == true ? PrilaVia.Utils.TimeHelper
                .Round(TimeSpan.FromHours(timeEntry.BudgetWorktime100), dto.RoundPrecisionInMinutes, dto.Rounding).TotalHours : timeEntry.BudgetWorktime100;
            dto.Days = timeEntry.Days;
            dto.IsVirtual = timeEntry.IsVirtual;
            dto.Duration100 = timeEntry.Duration100;
            dto.DurationAsDay = timeEntry.DurationAsDay;
            var hasBankHolidayInherited = bankHoliday != null;
            dto.BankHoliday = hasBankHolidayInherited ? bankHoliday.Description : string.Empty;
            dto.IsBankHolidayInherited = hasBankHolidayInherited;
            dto.IsNonRegularWorkday = !dto.HasToWork || hasBankHolidayInherited;
            dto.PricePerHour = dto.UserPricePerHour ?? dto.ProjectPricePerHour;
            dto.CalculatedPricePerHour = dto.IsNotInvoiced ? 0 : dto.PricePerHour * dto.CostFactor;
            dto.ChargingJourneyTime = dto.UserChargingJourneyTime ?? dto.ProjectChargingJourneyTime;
            dto.MaxWorkingTime = dto.UserMaxWorkingTime ?? dto.ProjectMaxWorkingTime;
            // Paid hours come from UnfactoredWorktime100, so a task's worktime factor does not
            // change what is billed. Example: 2 h unfactored with factor 1.5 still bills 2 h
            // rounded.
            dto.PaidWorkTime100 = project?.IsOrderBased == true ? PrilaVia.Utils.TimeHelper
                .Round(TimeSpan.FromHours(dto.UnfactoredWorktime100), dto.RoundPrecisionInMinutes, dto.Rounding).TotalHours : 0.0d;
            dto.NetAmount = Math.Round(dto.PaidWorkTime100 * dto.CalculatedPricePerHour, 4);
            dto.GrossAmount = dto.NetAmount * (1 + dto.Vat / 100);

            CalculateSurchargedTimes(
                dto,
                hasBankHolidayInherited,
                nextDayBankHoliday != null,
                timeEntry,
                dto.EstimatedWorkTime,
                timeEntriesAtDate,
                calculationInternals);

            dto.LogonLatitude = timeEntry.LogonLatitude;
            dto.LogonLongitude = timeEntry.LogonLongitude;
            dto.LogonGeoAccuracy = timeEntry.LogonGeoAccuracy;
            dto.LogonGeoAddress = timeEntry.LogonGeoAddress;
            dto.LogoffLatitude = timeEntry.LogoffLatitude;
            dto.LogoffLongitude = timeEntry.LogoffLongitude;
            dto.LogoffGeoAccuracy = timeEntry.LogoffGeoAccuracy;
            dto.LogoffGeoAddress = timeEntry.LogoffGeoAddress;
            dto.LogonOrigin = timeEntry.LogonOrigin;
            dto.LogoffOrigin = timeEntry.LogoffOrigin;
            dto.CutTime100 = timeEntry.CutTime100;
            dto.BeginOfCoreTime = dto.Workday?.BeginOfCoreTime != null
                ? PrilaVia.Utils.TimeHelper.MergeDateTime(dto.LogonTime, dto.Workday.BeginOfCoreTime.Value)
                : (DateTime?)null;
            dto.EndOfCoreTime = dto.Workday?.EndOfCoreTime != null
                ? PrilaVia.Utils.TimeHelper.MergeDateTime(dto.LogonTime, dto.Workday.EndOfCoreTime.Value)
                : (DateTime?)null;
            dto.TechnicalTags = timeEntry.TechnicalTags;
            dto.SiblingId = timeEntry.SiblingId;
            dto.RemoteWork100 = timeEntry.RemoteWork100;
            // A presence entry becomes remote work when any duration entry with RemoteWork usage
            // exists on the same date. RemoteWork100 then takes the entry's worktime and overrides
            // the value copied just above.
            if (dto.Usage == TimeEntryType.Presence)
            {
                if (timeEntriesAtDate.Any(te => TimeEntryHelper.IsDurationEntry(te) && te.Usage == TimeEntryType.RemoteWork))
                {
                    dto.Usage = TimeEntryType.RemoteWork;
                    dto.RemoteWork100 = timeEntry.WorkTime100;
                }
            }
            dto.AttendanceTimesApproval = timeEntry.AttendanceTimesApproval;
            dto.ProjectTimesApproval = timeEntry.ProjectTimesApproval;
        }

        /// <summary>
        /// Splits an entry's worktime into surcharge categories via TimeEntryHelper. Open entries
        /// without a logoff are skipped, so their surcharge fields keep their prior values.
        /// </summary>
        public static void CalculateSurchargedTimes(this ReportTimeEntryDto dto, bool isBankHoliday, bool isNextBankHoliday, ITimeEntryBase timeEntry, double estimatedWorktime, IEnumerable<ITimeEntryBase> timeEntriesAtDate, IMergedSalaryExport calculationInternals)
        {
            if (!dto.LogoffTime.HasValue)
            {
                return;
            }

            // An entry counts as a night shift when its logoff time of day is earlier than its
            // logon time of day. Ending exactly at midnight does not count, so an entry from 16:00
            // to 00:00 stays on one day.
            var isNightShift = dto.LogoffTime.Value.TimeOfDay.TotalHours < dto.LogonTime.TimeOfDay.TotalHours &&
                               dto.LogoffTime.Value.TimeOfDay != TimeSpan.Zero;
            // Hours after midnight are taken as logoff time of day minus the break; the rest,
            // floored at 0, falls before midnight. Example: 22:00–06:00 with 7.5 h work and 0.5 h
            // break gives 7.5 − 5.5 = 2.0 before and 5.5 after. A non-night entry keeps all its
            // hours in the first part.
            var worktimeStart = Math.Max(0, dto.Worktime100 - (isNightShift ? dto.LogoffTime.Value.TimeOfDay.TotalHours - dto.BreakTime100 : 0));
            var worktimeEnd = dto.Worktime100 - worktimeStart;
            // The sum covers only the other entries of the date, since the current entry is
            // appended only in the helper call below.
            var sumWorktime = timeEntriesAtDate.Sum(t => t.WorkTime100);
            // The work-day offset is passed on only on a work day with some recorded time on that
            // date, otherwise 0. Example: HasToWork with other entries of 3 h and 4 h gives 7 > 0,
            // so the offset applies.
            var worktimeOffset = dto.HasToWork && sumWorktime > 0 ? dto.WorktimeOffset : 0;
            // Note the argument order: worktimeEnd is passed before worktimeStart. The current
            // entry is appended to the day's entries so the helper sees the whole day.
            TimeEntryHelper.CalculateSurchargedTimes(dto.LogonTime.Date, isBankHoliday, isNextBankHoliday, dto.HasToWork, true,
                timeEntriesAtDate.Concat(new[] { timeEntry }),
                calculationInternals, worktimeOffset, estimatedWorktime, worktimeEnd, worktimeStart,
                out double nightSurchargeCoretime100, out double nightSurchargeTime100,
                out double saturdayWorktime100, out double saturdayWorktimeAm100, out double saturdayWorktimePm100, out double sundayWorktime100,
                out double publicHolidayWorktime100, out double surchargedOvertime100, out double eveningSurchargeTime100,
                out double morningSurchargeTime100);

            dto.NightSurchargeCoretime100 = nightSurchargeCoretime100;
            dto.NightSurchargeTime100 = nightSurchargeTime100;
            // The complete night value is the sum of the core and non-core night parts.
            dto.NightSurchargeTimeComplete100 = nightSurchargeCoretime100 + nightSurchargeTime100;
            dto.SaturdayWorktime100 = saturdayWorktime100;
            dto.SaturdayWorktimeAm100 = saturdayWorktimeAm100;
            dto.SaturdayWorktimePm100 = saturdayWorktimePm100;
            dto.SundayWorktime100 = sundayWorktime100;
            dto.PublicHolidayWorktime100 = publicHolidayWorktime100;
            dto.SurchargedOvertime100 = surchargedOvertime100;
            dto.EveningSurchargeTime100 = eveningSurchargeTime100;
            dto.MorningSurchargeTime100 = morningSurchargeTime100;
        }

        /// <summary>
        /// Creates a user DTO; the role checks and coverage flag decide which groups of fields get
        /// filled.
        /// </summary>
        public static ReportUserDto CreateReportUserDto(IUser user, bool isUserInCoverage, IEnumerable<IUserGroupMemberProjection> userGroups, IGlobalSalaryExport globalSalaryExport,
            IMergedSalaryExport userSalary, IUserLogonView logonView, DateTime? lockedUpTo)
        {
            var dto = new ReportUserDto();
            FillReportUser(dto, user, isUserInCoverage, userGroups, globalSalaryExport, userSalary, logonView, lockedUpTo);
            return dto;
        }

        /// <summary>
        /// Joins group names into a label in which the first name is the lead and the rest are
        /// listed in parentheses. Example: ["A","B","C"] gives "A (B, C)"; ["A"] gives "A"; null or
        /// empty gives an empty string.
        /// </summary>
        private static string GroupTextConvert(IEnumerable<string> groups)
        {
            if (groups == null || !groups.Any())
            {
                return string.Empty;
            }

            var first = groups.First();
            var rest = groups.Skip(1);
            if (rest.Any())
            {
                first += " (" + string.Join(", ", rest) + ")";
            }

            return first;
        }

        /// <summary>
        /// Fills a user DTO in layers: identity, audit and salary settings always, then groups,
        /// profile data, sensitive data and summary dates, each behind its own role. Sensitive data
        /// and summary dates also need isUserInCoverage.
        /// </summary>
        public static void FillReportUser(this ReportUserDto dto, IUser user, bool isUserInCoverage, IEnumerable<IUserGroupMemberProjection> userGroups, IGlobalSalaryExport globalSalaryExport,
            IMergedSalaryExport userSalary, IUserLogonView logonView, DateTime? lockedUpTo)
        {
            // A null user is replaced by a UserStub, so the mapping below never dereferences null.
            user = user ?? new UserStub();

            dto.Id = user.Id;
            dto.IsNew = user.IsNew;
            FillAuditData(dto, user);
            // A ReportUserDto serves as the salary DTO here. A non-null userSalary sets IsNew to
            // false and Id to its UserId, and the global settings then add the statistic type
            // numbers.
            FillReportSalaryExport(dto, userSalary);
            FillReportSalaryExport(dto, globalSalaryExport);

            // Group texts list every group of a type, while the ids take only the primary one, or
            // Guid.Empty when there is none. Without the role or the TellaLinPrincipal type, all
            // group fields keep their defaults.
            if (userGroups != null && Thread.CurrentPrincipal is TellaLinPrincipal && Thread.CurrentPrincipal.IsInRole("userGroups@access"))
            {
                dto.Team = GroupTextConvert(userGroups.Where(ug => ug.GroupType == GroupType.Team).Select(ug => ug.GroupName));
                dto.Department = GroupTextConvert(userGroups.Where(ug => ug.GroupType == GroupType.Department).Select(ug => ug.GroupName));
                dto.Branch = GroupTextConvert(userGroups.Where(ug => ug.GroupType == GroupType.Branch).Select(ug => ug.GroupName));
                dto.TeamId = userGroups.FirstOrDefault(ug => ug.GroupType == GroupType.Team && ug.IsPrimaryGroup)?.UserGroupId ?? Guid.Empty;
                dto.DepartmentId = userGroups.FirstOrDefault(ug => ug.GroupType == GroupType.Department && ug.IsPrimaryGroup)?.UserGroupId ?? Guid.Empty;
                dto.BranchId = userGroups.FirstOrDefault(ug => ug.GroupType == GroupType.Branch && ug.IsPrimaryGroup)?.UserGroupId ?? Guid.Empty;
            }

            // Id is set again from UserId, which overrides the values from user.Id and from the
            // salary fill above.
            dto.Id = user.UserId;
            dto.UserId = user.UserId;
            // Profile fields and IsUserInCoverage are only set with the userProfiles@access role
            // on a TellaLinPrincipal; otherwise IsUserInCoverage keeps its prior value as well.
            if ((Thread.CurrentPrincipal is TellaLinPrincipal) && Thread.CurrentPrincipal.IsInRole("userProfiles@access"))
            {
                dto.LogonName = user.LogonName;
                dto.Rights = user.Rights;
                dto.DefaultBeginOfWork = user.DefaultBeginOfWork;
                dto.PreviousOvertime = user.PreviousOvertime;
                dto.PreviousSickdays = user.PreviousSickdays;
                dto.UserName = user.UserName;
                dto.SaveAsName = user.SaveAsName;
                dto.DefaultPaidTime = user.DefaultPaidTime;
                dto.DefaultWagePayment = user.DefaultWagePayment;
                dto.DefaultLowerOvertimeLimit = user.DefaultLowerOvertimeLimit;
                dto.DefaultChargingJourneyTime = user.DefaultChargingJourneyTime;
                dto.DefaultRegionId = user.DefaultDistrictId;
                dto.DefaultCountryId = user.DefaultCountryId;
                dto.DefaultLeaveCalculation = user.DefaultLeaveCalculation;
                dto.DefaultPreviousLeaveCalculation = user.DefaultPreviousLeaveCalculation;
                dto.DefaultPreviousLeavePerDay = user.DefaultPreviousLeavePerDay;
                dto.DefaultRemainingLeave = user.DefaultRemainingLeave;
                dto.DefaultAdditionalLeave = user.DefaultAdditionalLeave;
                dto.DefaultLeavePerDay = user.DefaultLeavePerDay;
                dto.DefaultAnnualLeave = user.DefaultAnnualLeave;
                dto.DefaultAnnualLeaveAsDays = user.DefaultAnnualLeaveAsDays;
                dto.DefaultMaximumOvertime = user.DefaultMaximumOvertime;
                dto.LeaveSettting = user.LeaveSettting;
                dto.DefaultRemainingLeaveAsDays = user.DefaultRemainingLeaveAsDays;
                dto.DefaultAdditionalLeaveAsDays = user.DefaultAdditionalLeaveAsDays;
                // DateTime.MinValue means the user never synced and is stored as null.
                dto.LastSyncTime = user.LastSyncTime == DateTime.MinValue ? (DateTime?)null : user.LastSyncTime;
                dto.UserAccountType = user.UserAccountType;
                dto.Email = user.Email;
                dto.DefaultWorkContract = user.WorkContract;
                dto.PersonnelNumber = user.PersonnelNumber;
                dto.DefaultOvertimeStartsAt = user.DefaultOvertimeStartsAt;
                dto.DefaultLeaveCarryForward = user.DefaultLeaveCarryForward;
                dto.DefaultLeaveExpiration = user.DefaultLeaveExpiration;
                dto.DefaultOvertimeCutMode = user.DefaultOvertimeCutMode;
                dto.DefaultIsPaidOvertimeCalculated = user.DefaultIsPaidOvertimeCalculated;
                dto.IsUserInCoverage = isUserInCoverage;
                dto.TimeZone = user.TimeZone;
                dto.UserCode = user.UserCode;
                dto.UserFirstName = user.FirstName;
                dto.UserPrefix = user.Prefix;
                dto.UserLastName = user.LastName;
                dto.UserSuffix = user.Suffix;
                dto.UserPhoneNumber = user.PhoneNumber;
                dto.UserFaxNumber = user.FaxNumber;
                dto.UserMobileNumber = user.MobileNumber;
                dto.UserTitle = user.Title;
                dto.UserRoomNumber = user.RoomNumber;
            }

            // Personal and payroll data need both coverage of this user and the
            // userSensitive@access role.
            if (isUserInCoverage && (Thread.CurrentPrincipal is TellaLinPrincipal) && Thread.CurrentPrincipal.IsInRole("userSensitive@access"))
            {
                dto.BirthName = user.BirthName;
                dto.PrivatePostalAddress = user.PrivatePostalAddress;
                dto.Birthday = user.Birthday;
                dto.Birthplace = user.Birthplace;
                dto.Nationality = user.Nationality;
                dto.DateOfJoining = user.DateOfJoining;
                dto.DateOfLeaving = user.DateOfLeaving;
                dto.InsurancePolicyNumber = user.InsurancePolicyNumber;
                dto.IsMainJob = user.IsMainJob;
                dto.HasOtherJobs = user.HasOtherJobs;
                dto.JobDescription = user.JobDescription;
                dto.BankingInstitut = user.BankingInstitut;
                dto.InternationalBankAccountNumber = user.InternationalBankAccountNumber;
                dto.BankIdentifierCode = user.BankIdentifierCode;
                dto.HourlyWage = user.HourlyWage;
                dto.Salary = user.Salary;
                dto.FurtherUserInformation = user.FurtherUserInformation;
                dto.UserGender = user.Gender;
                dto.UserPostcode = user.Postcode;
                dto.UserCity = user.City;
                dto.UserCountry = user.Country;
                dto.UserStreet = user.Street;
                dto.UserStreetNumber = user.StreetNumber;
                dto.UserAddressAddition = user.AddressAddition;
                dto.HealthInsuranceType = user.HealthInsuranceType;
                dto.HealthInsuranceId = user.HealthInsuranceId;
                dto.HealthInsuranceName = user.HealthInsuranceName;
                dto.HealthInsurancePolicyNumber = user.HealthInsurancePolicyNumber;
                dto.RegisteredInCountry = user.RegisteredInCountry;
                dto.HasAttendanceTimesApproval = user.HasAttendanceTimesApproval.GetValueOrDefault();
            }

            // First and last entry come from the optional logon view and may be null. LockedUpTo
            // is passed through as given.
            if (isUserInCoverage && Thread.CurrentPrincipal is TellaLinPrincipal && Thread.CurrentPrincipal.IsInRole("summary@access"))
            {
                dto.FirstEntry = logonView?.FirstEntry;
                dto.LastEntry = logonView?.LastEntry;
                dto.LockedUpTo = lockedUpTo;
            }
        }

        /// <summary>
        /// Creates a user group DTO with its leader, coverage flag, parent names, address and tax
        /// data resolved through the group hierarchy.
        /// </summary>
        public static ReportUserGroupDto CreateReportUserGroup(IUserGroup userGroup, IUser groupLeader, List<Guid> groupsInCoverage,
            IUserGroup parentGroup, IUserGroup secondParentGroup, IUserGroup organization)
        {
            var dto = new ReportUserGroupDto();
            FillReportUserGroup(dto, userGroup, groupLeader, groupsInCoverage, parentGroup, secondParentGroup, organization);
            return dto;
        }

        /// <summary>
        /// Resolves labels and organization data for a group. parentGroup and secondParentGroup are
        /// the next levels up and organization is the last fallback. groupsInCoverage must be
        /// non-null.
        /// </summary>
        public static void FillReportUserGroup(this ReportUserGroupDto dto, IUserGroup userGroup, IUser groupLeader, IEnumerable<Guid> groupsInCoverage,
            IUserGroup parentGroup, IUserGroup secondParentGroup, IUserGroup organization)
        {
            dto.Id = userGroup.Id;
            dto.IsNew = userGroup.IsNew;
            dto.GroupName = userGroup.GroupName;
            dto.GroupType = userGroup.GroupType;
            // The leader label uses UserName, then LogonName; a missing leader gives a null label
            // and Guid.Empty as its id.
            dto.GroupLeader = groupLeader?.UserName ?? groupLeader?.LogonName;
            dto.GroupLeaderId = groupLeader?.Id ?? Guid.Empty;
            // Coverage is true only when the group's own Id is in the given list.
            dto.IsUserGroupInCoverage = groupsInCoverage.Contains(userGroup.Id);
            dto.HasOwnTaxData = userGroup.HasOwnTaxData;
            dto.ParentUserGroupId = userGroup.ParentUserGroupId;
            FillAuditData(dto, userGroup);

            // The parent label is the localized group type plus the group name. A parent type
            // other than Team, Department or Branch leaves the label unchanged.
            if (parentGroup != null)
            {
                switch (parentGroup.GroupType)
                {
                    case GroupType.Team:
                        dto.ParentUserGroupName = GroupTypeRes.Team + " " + parentGroup.GroupName;
                        break;
                    case GroupType.Department:
                        dto.ParentUserGroupName = GroupTypeRes.Department + " " + parentGroup.GroupName;
                        break;
                    case GroupType.Branch:
                        dto.ParentUserGroupName = GroupTypeRes.Branch + " " + parentGroup.GroupName;
                        break;
                }
            }
            else
            {
                // Without a parent, the label names the organization; a null organization leaves
                // just the type text and a trailing space.
                dto.ParentUserGroupName = GroupTypeRes.Organization + " " + organization?.Name;
            }

            // Address data comes from the nearest branch-level unit. Groups of other types get no
            // address fill.
            switch (userGroup.GroupType)
            {
                case GroupType.Team:
                    // A team takes its parent when the parent is a branch, otherwise the second
                    // parent, and falls back to the organization when that is null.
                    var branch = parentGroup?.GroupType == GroupType.Branch ? parentGroup : secondParentGroup;
                    FillReportOrganizationUnit(dto, branch ?? organization);
                    break;
                case GroupType.Department:
                    FillReportOrganizationUnit(dto, parentGroup ?? organization);
                    break;
                case GroupType.Branch:
                    FillReportOrganizationUnit(dto, userGroup);
                    break;
            }

            // Tax data comes from the first unit up the chain that has its own (the group, its
            // parent, its second parent), otherwise from the organization.
            if (dto.HasOwnTaxData)
            {
                FillReportOrganizationUnitTaxData(dto, userGroup);
            }
            else if (parentGroup?.HasOwnTaxData == true)
            {
                FillReportOrganizationUnitTaxData(dto, parentGroup);
            }
            else if (secondParentGroup?.HasOwnTaxData == true)
            {
                FillReportOrganizationUnitTaxData(dto, secondParentGroup);
            }
            else
            {
                FillReportOrganizationUnitTaxData(dto, organization);
            }
        }

        /// <summary>
        /// Creates a work-day DTO; time entry and daily summary fills read its HasToWork, estimated
        /// time, offset and core times.
        /// </summary>
        public static ReportWorkdayDto CreateReportWorkdayDto(IWorkday workday)
        {
            var dto = new ReportWorkdayDto();
            FillReportWorkday(dto, workday);
            return dto;
        }

        /// <summary>
        /// Copies the effective work day and, when one exists, the regular work day behind it.
        /// </summary>
        public static void FillReportWorkday(this ReportWorkdayDto dto, IWorkday workday)
        {
            dto.Id = workday.Id;
            dto.IsNew = workday.IsNew;
            dto.HasToWork = workday.HasToWork;
            dto.WorkmodelDefinedWorkTime = workday.WorkTime;
            dto.WorkmodelDefinedPaidTime = workday.PaidTime;
            dto.BeginOfWork = workday.BeginOfWork;
            dto.EstimatedWorkTime = workday.EstimatedWorkTime;
            dto.EstimatedPaidTime = workday.EstimatedPaidTime;
            dto.FractionOfDay = workday.FractionOfDay;
            dto.EstimatedFractionOfDay = workday.EstimatedFractionOfDay;
            dto.IsShortTimeWorkToday = workday.IsShortTimeWorkToday;
            // Without a regular work day the Regular fields are not assigned and keep their prior
            // values; they don't copy the effective values.
            if (workday.RegularWorkday != null)
            {
                dto.HasToWorkRegular = workday.RegularWorkday.HasToWork;
                dto.WorkmodelDefinedWorkTimeRegular = workday.RegularWorkday.WorkTime;
                dto.WorkmodelDefinedPaidTimeRegular = workday.RegularWorkday.PaidTime;
                dto.BeginOfWorkRegular = workday.RegularWorkday.BeginOfWork;
                dto.EstimatedWorkTimeRegular = workday.RegularWorkday.EstimatedWorkTime;
                dto.EstimatedPaidTimeRegular = workday.RegularWorkday.EstimatedPaidTime;
                dto.FractionOfDayRegular = workday.RegularWorkday.FractionOfDay;
                dto.EstimatedFractionOfDayRegular = workday.RegularWorkday.EstimatedFractionOfDay;
            }
            dto.WorktimeOffset = workday.WorktimeOffset;
            dto.DynamicWorktime = workday.DynamicWorktime;
            dto.BeginOfCoreTime = workday.BeginOfCoreTime;
            dto.EndOfCoreTime = workday.EndOfCoreTime;
        }

        /// <summary>
        /// Creates a work model DTO; workModel and its CurrentWorkModel, including each weekday,
        /// must be non-null.
        /// </summary>
        public static ReportWorkModelDto CreateReportWorkModelDto(IWorkModels workModel)
        {
            var dto = new ReportWorkModelDto();
            FillReportWorkModel(dto, workModel);
            return dto;
        }

        /// <summary>
        /// Copies the current model's weekly figures and whether each weekday requires work, with
        /// its estimated time.
        /// </summary>
        public static void FillReportWorkModel(this ReportWorkModelDto dto, IWorkModels workModel)
        {
            dto.DisplayName = workModel.CurrentWorkModel.DisplayName;
            dto.ValidSince = workModel.CurrentWorkModel.ValidSince;
            dto.WorkdaysPerWeek = workModel.CurrentWorkModel.WorkdaysPerWeek;
            dto.HoursPerWeek = workModel.CurrentWorkModel.HoursPerWeek;
            dto.SundayHasToWork = workModel.CurrentWorkModel.Sunday.HasToWork;
            dto.SundayEstimatedWorkTime = workModel.CurrentWorkModel.Sunday.EstimatedWorkTime;
            dto.MondayHasToWork = workModel.CurrentWorkModel.Monday.HasToWork;
            dto.MondayEstimatedWorkTime = workModel.CurrentWorkModel.Monday.EstimatedWorkTime;
            dto.TuesdayHasToWork = workModel.CurrentWorkModel.Tuesday.HasToWork;
            dto.TuesdayEstimatedWorkTime = workModel.CurrentWorkModel.Tuesday.EstimatedWorkTime;
            dto.WednesdayHasToWork = workModel.CurrentWorkModel.Wednesday.HasToWork;
            dto.WednesdayEstimatedWorkTime = workModel.CurrentWorkModel.Wednesday.EstimatedWorkTime;
            dto.ThursdayHasToWork = workModel.CurrentWorkModel.Thursday.HasToWork;
            dto.ThursdayEstimatedWorkTime = workModel.CurrentWorkModel.Thursday.EstimatedWorkTime;
            dto.FridayHasToWork = workModel.CurrentWorkModel.Friday.HasToWork;
            dto.FridayEstimatedWorkTime = workModel.CurrentWorkModel.Friday.EstimatedWorkTime;
            dto.SaturdayHasToWork = workModel.CurrentWorkModel.Saturday.HasToWork;
            dto.SaturdayEstimatedWorkTime = workModel.CurrentWorkModel.Saturday.EstimatedWorkTime;
            dto.IsShortTimeWork = workModel.CurrentWorkModel.IsShortTimeWork;
            // The regular figures fall back to the current model. Example: current 20 h/week with
            // regular 40 h gives 40; with no regular model it gives 20.
            dto.WorkdaysPerWeekRegular = workModel.RegularWorkModel?.WorkdaysPerWeek ?? workModel.CurrentWorkModel.WorkdaysPerWeek;
            dto.HoursPerWeekRegular = workModel.RegularWorkModel?.HoursPerWeek ?? workModel.CurrentWorkModel.HoursPerWeek;
        }

        /// <summary>
        /// Creates a yearly summary DTO; user must be non-null because its work contract decides
        /// the Memorial reset.
        /// </summary>
        public static ReportYearlySummaryDto CreateReportYearlySummaryDto(IYearlySummary yearlySummary, ReportUserDto user)
        {
            var dto = new ReportYearlySummaryDto();
            FillReportYearlySummary(dto, yearlySummary, user);
            return dto;
        }

        /// <summary>
        /// Maps yearly leave and sick figures, combines the leave of both periods, and applies
        /// fixed leave settings for Memorial users.
        /// </summary>
        public static void FillReportYearlySummary(this ReportYearlySummaryDto dto, IYearlySummary yearlySummary, ReportUserDto user)
        {
            dto.Id = yearlySummary.Id;
            dto.IsNew = yearlySummary.IsNew;
            dto.User = user;
            dto.Year = yearlySummary.Year;
            dto.YearlySummaryStaticsId = yearlySummary.StaticsId;
            dto.LeaveCarryForward = yearlySummary.LeaveCarryForward;
            dto.LeaveExpiration = yearlySummary.LeaveExpiration;
            dto.StartOfYearlySummary = yearlySummary.StartOfYearlySummary;
            dto.EndOfYearlySummary = yearlySummary.EndOfYearlySummary;
            // The stored expiration date is shifted back one day before display.
            dto.LeaveExpirationDate = yearlySummary.LeaveExpirationDate.AddDays(-1);
            dto.AdditionalLeaveAsDays = yearlySummary.AdditionalLeaveAsDays;
            dto.AdditionalLeave = yearlySummary.AdditionalLeave;
            dto.LeaveCalculation = yearlySummary.LeaveCalculation;
            dto.LeavePerDay = yearlySummary.LeavePerDay;
            dto.AnnualLeave = yearlySummary.AnnualLeave;
            dto.AnnualLeaveAsDays = yearlySummary.AnnualLeaveAsDays;
            // Leave in the year is the sum of the part before expiration and the part of the new
            // period, e.g. 3 + 5 = 8.
            dto.LeaveInYear = yearlySummary.LeaveInYearNewPeriod + yearlySummary.LeaveInYearUntilExpiration;
            dto.LeaveInYearUntilExpiration = yearlySummary.LeaveInYearUntilExpiration;
            dto.LeaveInYearNewPeriod = yearlySummary.LeaveInYearNewPeriod;
            dto.LeaveAsDaysInYear = yearlySummary.LeaveAsDaysInYearNewPeriod + yearlySummary.LeaveAsDaysInYearUntilExpiration;
            dto.LeaveAsDaysInYearUntilExpiration = yearlySummary.LeaveAsDaysInYearUntilExpiration;
            dto.LeaveAsDaysInYearNewPeriod = yearlySummary.LeaveAsDaysInYearNewPeriod;
            dto.SickAsDaysInYear = yearlySummary.SickAsDaysInYear;
            dto.RemainingLeaveNewPeriod = yearlySummary.RemainingLeaveNewPeriod;
            dto.RemainingLeaveAsDaysUntilExpiration = yearlySummary.RemainingLeaveAsDaysUntilExpiration;
            dto.RemainingLeaveAsDaysNewPeriod = yearlySummary.RemainingLeaveAsDaysNewPeriod;
            dto.SickCompleteAsDaysInYear = yearlySummary.SickCompleteAsDaysInYear;
            dto.SickNotPaidAsDaysInYear = yearlySummary.SickNotPaidAsDaysInYear;
            dto.RemainingLeaveUntilExpiration = yearlySummary.RemainingLeaveUntilExpiration;
            dto.ConvertedLeaveAsDays = yearlySummary.ConvertedLeaveAsDays ?? 0.0;
            dto.ConvertedLeave = yearlySummary.ConvertedLeave ?? 0.0;
            dto.ConvertedReducedLeaveAsDaysUntilExpiration = yearlySummary.ConvertedReducedLeaveAsDaysUntilExpiration;
            dto.ConvertedReducedLeaveUntilExpiration = yearlySummary.ConvertedReducedLeaveUntilExpiration ?? 0.0;
            dto.DefaultAnnualLeave = yearlySummary.DefaultAnnualLeave;
            dto.DefaultAnnualLeaveAsDays = yearlySummary.DefaultAnnualLeaveAsDays;

            // Checks the user's default contract, not a contract stored on the yearly summary. It
            // runs last, so the fixed values replace the leave settings and remaining leave mapped
            // above.
            if (user.DefaultWorkContract == WorkContract.Memorial)
            {
                dto.AnnualLeave = null;
                dto.AnnualLeaveAsDays = 0;
                dto.LeaveCalculation = LeaveCalculation.Inactive;
                dto.LeavePerDay = 8;
                dto.LeaveCarryForward = LeaveCarryForward.LapseAll;
                dto.LeaveExpiration = LeaveExpiration.None;
                dto.AdditionalLeave = null;
                dto.AdditionalLeaveAsDays = 0;
                dto.RemainingLeaveNewPeriod = null;
                dto.RemainingLeaveAsDaysNewPeriod = 0;
                dto.RemainingLeaveUntilExpiration = null;
                dto.RemainingLeaveAsDaysUntilExpiration = 0;
            }
        }
    }
}
