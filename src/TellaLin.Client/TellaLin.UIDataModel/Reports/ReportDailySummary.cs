/*
 * Wraps an existing IReportDailySummary and presents it as a UI data model. Every property
 * declared in this class reads through to the wrapped object on each access, so nothing is copied
 * or cached here and values follow whatever the wrapped instance returns at that moment. The same
 * instance is handed to the ReportSummary base constructor and kept in a readonly field, so base
 * and derived members are fed from one source. Workday, summary and work-model members reach the
 * wrapped object through casts to IReportWorkday, IReportSummary or IReportWorkModel, so the
 * wrapped instance must implement those interfaces or the property throws InvalidCastException
 * when read. Only the constructor that takes a summary leaves the object usable; the parameterless
 * one leaves the field null.
 */
using System;

using TellaLin.Core.Services.ReportingService.Dto;

using TellaLin.Enums.TimeEntries;

namespace TellaLin.UIDataModel.Reports {

    /// <summary>
    /// For serializers that honour this attribute, such as BinaryFormatter, the readonly
    /// dailySummary field is serialized along with the object, so the runtime type of the wrapped
    /// summary must itself be serializable. A deserialized instance then reads through the
    /// deserialized copy of that object rather than the one originally passed to the constructor.
    /// Summary, Workday and IReportWorkModel.IsShortTimeWork are explicit interface members, so
    /// they are reachable only through an interface-typed reference. The public
    /// IsShortTimeWorkToday reads the same wrapped value under another name.
    /// </summary>
    [Serializable]
    public class ReportDailySummary : ReportSummary, IReportDailySummary, IReportWorkModel {

        /// <summary>
        /// Single source of every value exposed by this class. It is set only by the wrapping
        /// constructor and never reassigned afterwards. Each property dereferences it on every
        /// read, so when it is null any of them throws NullReferenceException. A cast of it to
        /// IReportWorkday, IReportSummary or IReportWorkModel throws InvalidCastException if the
        /// wrapped object does not implement that interface, and this happens at read time, not at
        /// construction.
        /// </summary>
        private readonly IReportDailySummary dailySummary;

        #region constructors

        /// <summary>
        /// Leaves dailySummary null and passes nothing to the base. An instance built this way can
        /// be created and passed around, but reading any forwarding property declared in this class
        /// throws NullReferenceException. For example, new ReportDailySummary().DailyWorktime fails
        /// when it dereferences dailySummary.
        /// </summary>
        public ReportDailySummary ( ) { }


        /// <summary>
        /// The usual way to build the model. The base ReportSummary is constructed from the same
        /// reportSummary before this body runs, so dailySummary is still null while the base
        /// constructor executes. Anything done during base construction therefore cannot read this
        /// class's forwarding properties without getting a NullReferenceException.
        /// </summary>
        public ReportDailySummary ( IReportDailySummary reportSummary ) : base ( reportSummary ) {
            // Stores the reference, not a copy, so any later change visible through reportSummary
            // shows up in every property here. This class adds no null check of its own, so with a
            // null argument its properties throw NullReferenceException when they are read.
            dailySummary = reportSummary;
        }

        #endregion

        /// <summary>
        ///     IReportDailySummary.Summary
        /// </summary>
        ReportSummaryDto IReportDailySummary.Summary => dailySummary.Summary;

        /// <summary>
        ///     IReportDailySummary.Workday
        /// </summary>
        ReportWorkdayDto IReportDailySummary.Workday => dailySummary.Workday;

        /// <summary>
        ///     IReportSummary.Date
        /// </summary>
        public DateTime Date => ( (IReportSummary)dailySummary ).Date;

        /// <summary>
        ///     IReportSummary.LogonTime
        /// </summary>
        public DateTime? LogonTime => dailySummary.LogonTime;

        /// <summary>
        ///     IReportSummary.LogoffTime
        /// </summary>
        public DateTime? LogoffTime => dailySummary.LogoffTime;


        /// <summary>
        ///     IReportSummary.Description
        /// </summary>
        public string Description => dailySummary.Description;

        /// <summary>
        ///     IReportSummary.AbsDailyOvertime
        /// </summary>
        public double AbsDailyOvertime => dailySummary.AbsDailyOvertime;

        /// <summary>
        ///     IReportSummary.AbsDailyMinustime
        /// </summary>
        public double AbsDailyMinustime => dailySummary.AbsDailyMinustime;

        /// <summary>
        ///     IReportSummary.DailyEstimatedWorktime
        /// </summary>
        public double DailyEstimatedWorktime => dailySummary.DailyEstimatedWorktime;

        /// <summary>
        ///     IReportSummary.DailyEstimatedPaidtime
        /// </summary>
        public double DailyEstimatedPaidtime => dailySummary.DailyEstimatedPaidtime;

        /// <summary>
        ///     IReportSummary.DailyOvertime
        /// </summary>
        public double DailyOvertime => dailySummary.DailyOvertime;

        /// <summary>
        ///     IReportSummary.DailyWorktime
        /// </summary>
        public double DailyWorktime => dailySummary.DailyWorktime;

        /// <summary>
        ///     IReportSummary.DailyBankHoliday
        /// </summary>
        public double DailyBankHoliday => dailySummary.DailyBankHoliday;

        /// <summary>
        ///     IReportSummary.DailyBankHolidayAsDays
        /// </summary>
        public double DailyBankHolidayAsDays => dailySummary.DailyBankHolidayAsDays;

        /// <summary>
        ///     IReportSummary.DailySpecialLeave
        /// </summary>
        public double DailySpecialLeave => dailySummary.DailySpecialLeave;

        /// <summary>
        ///     IReportSummary.DailySpecialLeaveAsDays
        /// </summary>
        public double DailySpecialLeaveAsDays => dailySummary.DailySpecialLeaveAsDays;

        /// <summary>
        ///     IReportSummary.CurrentOvertime
        /// </summary>
        public double CurrentOvertime => dailySummary.CurrentOvertime;

        /// <summary>
        ///     IReportSummary.DailySickNotPaidAsDays
        /// </summary>
        public double DailySickNotPaidAsDays => dailySummary.DailySickNotPaidAsDays;

        /// <summary>
        ///     IReportSummary.DailySick
        /// </summary>
        public double DailySick => dailySummary.DailySick;

        /// <summary>
        ///     IReportSummary.DailySickAsDays
        /// </summary>
        public double DailySickAsDays => dailySummary.DailySickAsDays;

        /// <summary>
        ///     IReportSummary.DailySickCompleteAsDays
        /// </summary>
        public double DailySickCompleteAsDays => dailySummary.DailySickCompleteAsDays;

        /// <summary>
        ///     IReportSummary.DailySickNotPaid
        /// </summary>
        public double DailySickNotPaid => dailySummary.DailySickNotPaid;

        /// <summary>
        ///     IReportSummary.DailySickComplete
        /// </summary>
        public double DailySickComplete => dailySummary.DailySickComplete;

        /// <summary>
        ///     IReportSummary.DailyTakenOvertime
        /// </summary>
        public double DailyTakenOvertime => dailySummary.DailyTakenOvertime;

        /// <summary>
        ///     IReportSummary.DailyTakenOvertimeAsDays
        /// </summary>
        public double DailyTakenOvertimeAsDays => dailySummary.DailyTakenOvertimeAsDays;

        /// <summary>
        ///     IReportSummary.DailyPaidLeave
        /// </summary>
        public double DailyPaidLeave => dailySummary.DailyPaidLeave;

        /// <summary>
        ///     IReportSummary.DailyLeaveAsDays
        /// </summary>
        public double DailyLeaveAsDays => dailySummary.DailyLeaveAsDays;

        /// <summary>
        ///     IReportSummary.DailySpareTime
        /// </summary>
        public double DailySpareTime => dailySummary.DailySpareTime;

        /// <summary>
        ///     IReportSummary.DailySpareTimeAsDays
        /// </summary>
        public double DailySpareTimeAsDays => dailySummary.DailySpareTimeAsDays;

        /// <summary>
        ///     IReportSummary.DailyLeave
        /// </summary>
        public double DailyLeave => dailySummary.DailyLeave;

        /// <summary>
        ///     IReportSummary.DailyBreaktime
        /// </summary>
        public double DailyBreaktime => dailySummary.DailyBreaktime;

        /// <summary>
        ///     IReportSummary.DailyAbsence
        /// </summary>
        public double DailyAbsence => dailySummary.DailyAbsence;

        /// <summary>
        ///     IReportSummary.DailyAbsenceAsDays
        /// </summary>
        public double DailyAbsenceAsDays => dailySummary.DailyAbsenceAsDays;

        /// <summary>
        ///     IReportSummary.DailyUsage
        /// </summary>
        public TimeEntryType DailyUsage => dailySummary.DailyUsage;

        /// <summary>
        ///     IReportSummary.LogonTimeUncut
        /// </summary>
        public DateTime? LogonTimeUncut => dailySummary.LogonTimeUncut;

        /// <summary>
        ///     IReportSummary.LogoffTimeUncut
        /// </summary>
        public DateTime? LogoffTimeUncut => dailySummary.LogoffTimeUncut;

        /// <summary>
        ///     IReportSummary.DailyNightSurchargeCoretime
        /// </summary>
        public double DailyNightSurchargeCoretime => dailySummary.DailyNightSurchargeCoretime;

        /// <summary>
        ///     IReportSummary.DailyNightSurchargeTime
        /// </summary>
        public double DailyNightSurchargeTime => dailySummary.DailyNightSurchargeTime;

        /// <summary>
        ///     IReportSummary.DailyNightSurchargeTimeComplete
        /// </summary>
        public double DailyNightSurchargeTimeComplete => dailySummary.DailyNightSurchargeTimeComplete;

        /// <summary>
        ///     IReportSummary.DailySaturdayWorktime
        /// </summary>
        public double DailySaturdayWorktime => dailySummary.DailySaturdayWorktime;

        /// <summary>
        ///     IReportSummary.DailySundayWorktime
        /// </summary>
        public double DailySundayWorktime => dailySummary.DailySundayWorktime;

        /// <summary>
        ///     IReportSummary.DailyPublicHolidayWorktime
        /// </summary>
        public double DailyPublicHolidayWorktime => dailySummary.DailyPublicHolidayWorktime;

        /// <summary>
        ///     IReportSummary.DailySaturdayWorktimeAm
        /// </summary>
        public double DailySaturdayWorktimeAm => dailySummary.DailySaturdayWorktimeAm;

        /// <summary>
        ///     IReportSummary.DailySaturdayWorktimePm
        /// </summary>
        public double DailySaturdayWorktimePm => dailySummary.DailySaturdayWorktimePm;

        /// <summary>
        ///     IReportSummary.DailySurchargedOvertime
        /// </summary>
        public double DailySurchargedOvertime => dailySummary.DailySurchargedOvertime;

        /// <summary>
        ///     IReportSummary.DailyOnCallservicetime
        /// </summary>
        public double DailyOnCallServicetime => dailySummary.DailyOnCallServicetime;

        /// <summary>
        ///     IReportSummary.DailyOnCallservicetimeAsDays
        /// </summary>
        public double DailyOnCallServicetimeAsDays => dailySummary.DailyOnCallServicetimeAsDays;

        /// <summary>
        ///     IReportSummary.DailyPaidSick
        /// </summary>
        public double DailyPaidSick => dailySummary.DailyPaidSick;

        /// <summary>
        ///     IReportSummary.DailyPaidBankHoliday
        /// </summary>
        public double DailyPaidBankHoliday => dailySummary.DailyPaidBankHoliday;

        /// <summary>
        ///     IReportSummary.DailyShortTimeWork
        /// </summary>
        public double DailyShortTimeWork => dailySummary.DailyShortTimeWork;

        /// <summary>
        ///     IReportSummary.DailyWorktimeOffset
        /// </summary>
        public double DailyWorktimeOffset => dailySummary.DailyWorktimeOffset;

        /// <summary>
        ///     IReportDailySummary.HasToWork
        /// </summary>
        public bool HasToWork => ( (IReportWorkday)dailySummary ).HasToWork;

        /// <summary>
        ///     IReportDailySummary.WorkmodelDefinedWorkTime
        /// </summary>
        public double WorkmodelDefinedWorkTime => ( (IReportWorkday)dailySummary ).WorkmodelDefinedWorkTime;

        /// <summary>
        ///     IReportDailySummary.WorkmodelDefinedPaidTime
        /// </summary>
        public double WorkmodelDefinedPaidTime => ( (IReportWorkday)dailySummary ).WorkmodelDefinedPaidTime;

        /// <summary>
        ///     IReportDailySummary.WorkmodelDefinedBreakTime
        /// </summary>
        public double WorkmodelDefinedBreakTime => ( (IReportWorkday)dailySummary ).WorkmodelDefinedBreakTime;

        /// <summary>
        ///     IReportDailySummary.BeginOfWork
        /// </summary>
        public DateTime BeginOfWork => ( (IReportWorkday)dailySummary ).BeginOfWork;

        /// <summary>
        ///     IReportDailySummary.EndOfWork
        /// </summary>
        public DateTime EndOfWork => ( (IReportWorkday)dailySummary ).EndOfWork;

        /// <summary>
        ///     IReportDailySummary.IsBreakDefined
        /// </summary>
        public bool IsBreakDefined => ( (IReportWorkday)dailySummary).IsBreakDefined;

        /// <summary>
        ///     IReportDailySummary.ForceBreakAbove
        /// </summary>
        public double ForceBreakAbove => ( (IReportWorkday)dailySummary ).ForceBreakAbove;
        
        /// <summary>
        ///     IReportDailySummary.EstimatedDuration
        /// </summary>
        public double EstimatedDuration => ( (IReportWorkday)dailySummary ).EstimatedDuration;
        
        /// <summary>
        ///     IReportDailySummary.EstimatedWorkTime
        /// </summary>
        public double EstimatedWorkTime => ( (IReportWorkday)dailySummary ).EstimatedWorkTime;
        
        /// <summary>
        ///     IReportDailySummary.EstimatedPaidTime
        /// </summary>
        public double EstimatedPaidTime => ( (IReportWorkday)dailySummary ).EstimatedPaidTime;
        
        /// <summary>
        ///     IReportDailySummary.EstimatedBreakTime
        /// </summary>
        public double EstimatedBreakTime => ( (IReportWorkday)dailySummary ).EstimatedBreakTime;
        
        /// <summary>
        ///     IReportDailySummary.FractionOfDay
        /// </summary>
        public double FractionOfDay => ( (IReportWorkday) dailySummary ).FractionOfDay;
        
        /// <summary>
        ///     IReportDailySummary.EstimatedFractionOfDay
        /// </summary>
        public double EstimatedFractionOfDay => ( (IReportWorkday)dailySummary ).EstimatedFractionOfDay;

        /// <summary>
        ///     IReportWorkModel.IsShortTimeWork
        /// </summary>
        public bool IsShortTimeWorkToday => ( (IReportWorkModel) dailySummary).IsShortTimeWork;

        /// <summary>
        ///     IReportWorkModel.IsShortTimeWork
        /// </summary>
        bool IReportWorkModel.IsShortTimeWork => ( (IReportWorkModel)dailySummary ).IsShortTimeWork;
        
        /// <summary>
        ///     IReportDailySummary.HasToWorkRegular
        /// </summary>
        public bool HasToWorkRegular => ( (IReportWorkday)dailySummary ).HasToWorkRegular;

        /// <summary>
        ///     IReportDailySummary.WorkmodelDefinedWorkTimeRegular
        /// </summary>
        public double WorkmodelDefinedWorkTimeRegular => ( (IReportWorkday)dailySummary ).WorkmodelDefinedWorkTimeRegular;

        /// <summary>
        ///     IReportDailySummary.WorkmodelDefinedPaidTimeRegular
        /// </summary>
        public double WorkmodelDefinedPaidTimeRegular => ( (IReportWorkday)dailySummary ).WorkmodelDefinedPaidTimeRegular;

        /// <summary>
        ///     IReportDailySummary.WorkmodelDefinedBreakTimeRegular
        /// </summary>
        public double WorkmodelDefinedBreakTimeRegular => ( (IReportWorkday)dailySummary ).WorkmodelDefinedBreakTimeRegular;

        /// <summary>
        ///     IReportDailySummary.BeginOfWorkRegular
        /// </summary>
        public DateTime BeginOfWorkRegular => ( (IReportWorkday)dailySummary ).BeginOfWorkRegular;

        /// <summary>
        ///     IReportDailySummary.EndOfWorkRegular
        /// </summary>
        public DateTime EndOfWorkRegular => ( (IReportWorkday)dailySummary ).EndOfWorkRegular;

        /// <summary>
        ///     IReportDailySummary.IsBreakDefinedRegular
        /// </summary>
        public bool IsBreakDefinedRegular => ( (IReportWorkday)dailySummary ).IsBreakDefinedRegular;

        /// <summary>
        ///     IReportDailySummary.ForceBreakAboveRegular
        /// </summary>
        public double ForceBreakAboveRegular => ( (IReportWorkday)dailySummary ).ForceBreakAboveRegular;
        
        /// <summary>
        ///     IReportDailySummary.EstimatedDurationRegular
        /// </summary>
        public double EstimatedDurationRegular => ( (IReportWorkday)dailySummary ).EstimatedDurationRegular;
        
        /// <summary>
        ///     IReportDailySummary.EstimatedWorkTimeRegular
        /// </summary>
        public double EstimatedWorkTimeRegular => ( (IReportWorkday)dailySummary ).EstimatedWorkTimeRegular;
        
        /// <summary>
        ///     IReportDailySummary.EstimatedPaidTimeRegular
        /// </summary>
        public double EstimatedPaidTimeRegular => ( (IReportWorkday)dailySummary ).EstimatedPaidTimeRegular;
        
        /// <summary>
        ///     IReportDailySummary.EstimatedBreakTimeRegular
        /// </summary>
        public double EstimatedBreakTimeRegular => ( (IReportWorkday)dailySummary ).EstimatedBreakTimeRegular;
        
        /// <summary>
        ///     IReportDailySummary.FractionOfDayRegular
        /// </summary>
        public double FractionOfDayRegular => ( (IReportWorkday) dailySummary ).FractionOfDayRegular;
        
        /// <summary>
        ///     IReportDailySummary.EstimatedFractionOfDayRegular
        /// </summary>
        public double EstimatedFractionOfDayRegular => ( (IReportWorkday)dailySummary ).EstimatedFractionOfDayRegular;

        /// <summary>
        ///     IReportDailySummary.DynamicWorktime
        /// </summary>
        public bool DynamicWorktime => ( (IReportWorkday)dailySummary ).DynamicWorktime;

        /// <summary>
        ///     IReportDailySummary.BeginOfCoretime
        /// </summary>
        public DateTime? BeginOfCoreTime => ( (IReportWorkday)dailySummary ).BeginOfCoreTime;

        /// <summary>
        ///     IReportDailySummary.EndOfCoretime
        /// </summary>
        public DateTime? EndOfCoreTime => ( (IReportWorkday)dailySummary ).EndOfCoreTime;
        
        /// <summary>
        /// Yields the same data as DailyUsage, as text. Enum ToString returns the member name for a
        /// defined TimeEntryType value and the numeric value for an undefined one. The attribute
        /// has no message and no error flag, so callers still compile and only get a warning.
        /// </summary>
        [Obsolete]
        public string Usage => dailySummary.DailyUsage.ToString ( );

        /// <summary>
        /// Read without any cast, directly from the IReportDailySummary reference. The result is
        /// whatever the wrapped object returns, null included, because nothing here substitutes a
        /// default.
        /// </summary>
        public ReportUserDto User => dailySummary.User;
    }

}
