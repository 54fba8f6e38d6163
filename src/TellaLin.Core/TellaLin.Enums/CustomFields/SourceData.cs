/*
 * Lists data sources as bit flags, so several can be combined in one value. Each distinct source
 * gets its own power of two, from 0x1 up to 0x40000000. Many later names are aliases that reuse an
 * existing bit or OR several together. Only the first members carry UIDescription resource keys.
 */
using System;
using System.ComponentModel;
using TellaLin.Enums.Core;

namespace TellaLin.Enums.CustomFields
{
    /// <summary>
    /// Defines the source from which to retrieve data
    /// </summary>
    [Flags]
    [TypeConverter(typeof(UITypeConverter))]
    public enum SourceData
    {

        /// <summary>
        /// Zero means no source. Under [Flags], HasFlag(Undefined) is true for every value, so test
        /// for it by equality.
        /// </summary>
        Undefined = 0,

        // Employee data
        [UIDescription(typeof(SourceDataRes), "Employee", UIAttributeUsage.Both)]
        Employee = 0x1,

        // Project data
        [UIDescription(typeof(SourceDataRes), "Project", UIAttributeUsage.Both)]
        Project = 0x2,

        // Task data
        [UIDescription(typeof(SourceDataRes), "Task", UIAttributeUsage.Both)]
        Task = 0x4,

        // Customer data
        [UIDescription(typeof(SourceDataRes), "Customer", UIAttributeUsage.Both)]
        Customer = 0x8,

        // ActiveTimeEntry Data
        [UIDescription(typeof(SourceDataRes), "ActiveTimeEntry", UIAttributeUsage.Both)]
        ActiveTimeEntry = 0x10,

        // TimeEntry Data
        [UIDescription(typeof(SourceDataRes), "TimeEntry", UIAttributeUsage.Both)]
        TimeEntry = 0x20,

        // Team Data
        [UIDescription(typeof(SourceDataRes), "Team", UIAttributeUsage.Both)]
        UserGroup = 0x40,

        /// <summary>
        /// Team is the same value as UserGroup (0x40), so the two can't be told apart at run time,
        /// and both use the Team resource key.
        /// </summary>
        [UIDescription(typeof(SourceDataRes), "Team", UIAttributeUsage.Both)]
        Team = UserGroup,

        // Department Data
        [UIDescription(typeof(SourceDataRes), "Department", UIAttributeUsage.Both)]
        Department = 0x80,

        // Branch Data
        [UIDescription(typeof(SourceDataRes), "Branch", UIAttributeUsage.Both)]
        Branch = 0x100,

        // Monthly Summary Data
        [UIDescription(typeof(SourceDataRes), "MonthlySummary", UIAttributeUsage.Both)]
        MonthlySummary = 0x200,

        // Organization Data
        [UIDescription(typeof(SourceDataRes), "Organization", UIAttributeUsage.Both)]
        Organization = 0x400,

        /// <summary>
        /// The members from here on have no UIDescription, and the single bits keep doubling from
        /// 0x800.
        /// </summary>
        ChangeRequestTimeEntry = 0x800, CostCenterGroup = 0x1000, TimeWorkGroup = 0x2000, Salaryclaim = 0x4000, Accounting = 0x8000,
        ProfileData = 0x10000, Holiday = 0x20000, Rule = 0x40000, WorkTimePattern = 0x80000, Absence = 0x100000, OvertimeOffset = 0x200000,
        HomeofficeRequest = 0x400000, DirectPostingRequest = 0x800000, CorrectionRequest = 0x1000000, FlextimeRequest = 0x2000000,
        TimeTransfer = 0x4000000, _CustomField = 0x8000000, Database = 0x10000000, UserPhoto = 0x20000000,
        /// <summary>
        /// Each of these aliases equals an earlier member, so User == Employee == 0x1, and ToString
        /// may return any of the names that share a value.
        /// </summary>
        None = Undefined, User = Employee, Entries = TimeEntry, ActiveEntryDate = ActiveTimeEntry, TimeEntryLogging = ActiveTimeEntry,
        Group = UserGroup, GroupManager = Department, SuperGroup = Branch, Analytics = Organization, Summary = MonthlySummary,
        /// <summary>
        /// All is -1, which sets every bit of the int, so it contains each flag: (All &amp; Task)
        /// == Task.
        /// </summary>
        All = -1, NotEvaluated = Undefined, Work = TimeEntry, TimeEntries = TimeEntry, DatabaseChange = TimeEntry, TaskDescription = Task, Projects = Project,
        BusinessUnit = Department, Cost = UserGroup, ProjectGroup = UserGroup, OrganizationGroup = UserGroup, PersonAbsence = Absence, AbsenceReason = 0x40000000,
        /// <summary>
        /// Combined members OR existing bits: EmployeeExpensesTransferred is 0x4000 | 0x8000 =
        /// 0xC000, and UserYearlySummaryCoverage is 0x1 | 0x200 | 0x400 = 0x601.
        /// </summary>
        EmployeeExpenses = Salaryclaim, EmployeeExpensesTransferred = Salaryclaim | Accounting, Project2UserGroup = Project | UserGroup, UserGroup2User = UserGroup | Employee,
        UserCoverage = Employee | MonthlySummary, UserYearlySummaryCoverage = Employee | MonthlySummary | Organization

    }

}
