/*
 * A mutable struct whose public fields are written directly by the summary calculation. Because it
 * is a value type, every assignment copies it, so Add and ResetData only change the variable they
 * are called on. Add sums the counted figures, while the times of day, the first entry ids, the
 * usage and the texts stay at the values the accumulating variable already holds.
 */
using System;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Business
{
    /// <summary>
    /// The figures of one day or, summed up with Add, of one month as the summary calculation builds
    /// them: hours and days, nullable where "not set" differs from 0.
    /// </summary>
    public struct CalculatedSummaryData
    {
        /// <summary>
        /// The plain double figures are summed one by one in Add; a figure added here also needs
        /// its own line there, or a monthly total keeps only the accumulator's own value.
        /// </summary>
        public double absence;
        public double absenceAsDays;
        public double bankHoliday;
        public double bankHolidayAsDays;
        public double breaktime;
        public double calculatedOvertime;
        public double cutTime;
        public double decreasePaidTime;
        public double drivetime;
        public double durationAsDays;
        public double estimatedPaidtime;
        public double estimatedWorktime;
        public double eveningSurchargeTime;
        public double extradayWorkTime;
        public double intradayWorkTime;
        public double leave;
        public double leaveAsDays;
        public double missingHoursCompensation;
        public double monthlySurchargedOvertime;
        public double morningSurchargeTime;
        public double nightSurchargeCoretime;
        public double nightSurchargeTime;
        public double onCallServicetime;
        public double onCallServicetimeAsDays;
        public double overtime;
        public double paidBankHoliday;
        public double paidLeave;
        public double paidOvertime;
        public double paidSick;
        public double publicHolidayWorktime;
        public double remoteWork;
        public double remoteWorkAsDays;
        public double saturdayWorktime;
        public double saturdayWorktimeAm;
        public double saturdayWorktimePm;
        public double shortTimeWork;
        public double sick;
        public double sickAsDays;
        public double sickNotPaid;
        public double sickNotPaidAsDays;
        public double sparetime;
        public double specialLeave;
        public double specialLeaveAsDays;
        public double sundayWorktime;
        public double surchargedOvertime;
        public double takenOvertime;
        public double takenOvertimeAsDays;
        public double totalOvertime;
        public double unfactoredWorkTime;
        public double unpaidTime;
        public double worktime;
        public double worktimeAsDays;
        public double worktimeOffset;
        /// <summary>
        /// In the nullable figures, null means not set, as opposed to 0; Add keeps that
        /// distinction.
        /// </summary>
        public double? endCalcPaidOvertime;
        public double? maxPaidTime;
        public double? overtimeLimit;
        public double? paidOvertimeLimit;
        public double? paidTime;
        public double? withinCalcPaidOvertime;
        /// <summary>
        /// These two use the same not-set rule in Add as the lower-case nullable figures above
        /// them.
        /// </summary>
        public double? ConvertedAnnualLeave;
        public double? ConvertedAnnualLeaveAsDays;
        /// <summary>
        /// Add never touches these times, so in a monthly total they keep whatever the accumulator
        /// held, which is null after ResetData.
        /// </summary>
        public DateTime? logonTime;
        public DateTime? logoffTime;
        public DateTime? logonTimeUncut;
        public DateTime? logoffTimeUncut;
        /// <summary>
        /// Entry counts, summed by Add like the hour figures.
        /// </summary>
        public int dailyDurationEntries;
        public int dailyTimeFrameEntries;
        /// <summary>
        /// Add does not touch these ids; they describe a single day only.
        /// </summary>
        public Guid? firstDurationEntry;
        public Guid? firstTimeFrameEntry;
        /// <summary>
        /// usage and the texts below are not summed; after ResetData, usage has the enum value 0
        /// and the texts are null.
        /// </summary>
        public TimeEntryType usage;
        public string description;
        public string projectName;
        public string taskName;

        /// <summary>
        /// Sets every figure back to 0 and every nullable figure to not set.
        /// </summary>
        public void ResetData()
        {
            // Assigning a new value to this replaces every field at once, including texts, ids and
            // times; called on a copy, for example one returned by a property, it resets only that
            // copy.
            this = new CalculatedSummaryData();
        }

        /// <summary>
        /// Adds the figures of a day; a nullable figure stays not set only while both are.
        /// </summary>
        public void Add(CalculatedSummaryData day)
        {
            // Changes this value in place; the caller keeps the total in a variable and calls Add
            // on it once per day.
            absence += day.absence;
            absenceAsDays += day.absenceAsDays;
            bankHoliday += day.bankHoliday;
            bankHolidayAsDays += day.bankHolidayAsDays;
            breaktime += day.breaktime;
            calculatedOvertime += day.calculatedOvertime;
            cutTime += day.cutTime;
            decreasePaidTime += day.decreasePaidTime;
            drivetime += day.drivetime;
            durationAsDays += day.durationAsDays;
            estimatedPaidtime += day.estimatedPaidtime;
            estimatedWorktime += day.estimatedWorktime;
            eveningSurchargeTime += day.eveningSurchargeTime;
            extradayWorkTime += day.extradayWorkTime;
            intradayWorkTime += day.intradayWorkTime;
            leave += day.leave;
            leaveAsDays += day.leaveAsDays;
            missingHoursCompensation += day.missingHoursCompensation;
            monthlySurchargedOvertime += day.monthlySurchargedOvertime;
            morningSurchargeTime += day.morningSurchargeTime;
            nightSurchargeCoretime += day.nightSurchargeCoretime;
            nightSurchargeTime += day.nightSurchargeTime;
            onCallServicetime += day.onCallServicetime;
            onCallServicetimeAsDays += day.onCallServicetimeAsDays;
            overtime += day.overtime;
            paidBankHoliday += day.paidBankHoliday;
            paidLeave += day.paidLeave;
            paidOvertime += day.paidOvertime;
            paidSick += day.paidSick;
            publicHolidayWorktime += day.publicHolidayWorktime;
            remoteWork += day.remoteWork;
            remoteWorkAsDays += day.remoteWorkAsDays;
            saturdayWorktime += day.saturdayWorktime;
            saturdayWorktimeAm += day.saturdayWorktimeAm;
            saturdayWorktimePm += day.saturdayWorktimePm;
            shortTimeWork += day.shortTimeWork;
            sick += day.sick;
            sickAsDays += day.sickAsDays;
            sickNotPaid += day.sickNotPaid;
            sickNotPaidAsDays += day.sickNotPaidAsDays;
            sparetime += day.sparetime;
            specialLeave += day.specialLeave;
            specialLeaveAsDays += day.specialLeaveAsDays;
            sundayWorktime += day.sundayWorktime;
            surchargedOvertime += day.surchargedOvertime;
            takenOvertime += day.takenOvertime;
            takenOvertimeAsDays += day.takenOvertimeAsDays;
            totalOvertime += day.totalOvertime;
            unfactoredWorkTime += day.unfactoredWorkTime;
            unpaidTime += day.unpaidTime;
            worktime += day.worktime;
            worktimeAsDays += day.worktimeAsDays;
            worktimeOffset += day.worktimeOffset;
            // null + null stays null; null + 2 gives 2; 3 + null gives 3. Once either side has a
            // value, the missing side counts as 0.
            endCalcPaidOvertime = endCalcPaidOvertime.HasValue || day.endCalcPaidOvertime.HasValue ? endCalcPaidOvertime.GetValueOrDefault() + day.endCalcPaidOvertime.GetValueOrDefault() : (double?)null;
            maxPaidTime = maxPaidTime.HasValue || day.maxPaidTime.HasValue ? maxPaidTime.GetValueOrDefault() + day.maxPaidTime.GetValueOrDefault() : (double?)null;
            overtimeLimit = overtimeLimit.HasValue || day.overtimeLimit.HasValue ? overtimeLimit.GetValueOrDefault() + day.overtimeLimit.GetValueOrDefault() : (double?)null;
            paidOvertimeLimit = paidOvertimeLimit.HasValue || day.paidOvertimeLimit.HasValue ? paidOvertimeLimit.GetValueOrDefault() + day.paidOvertimeLimit.GetValueOrDefault() : (double?)null;
            paidTime = paidTime.HasValue || day.paidTime.HasValue ? paidTime.GetValueOrDefault() + day.paidTime.GetValueOrDefault() : (double?)null;
            withinCalcPaidOvertime = withinCalcPaidOvertime.HasValue || day.withinCalcPaidOvertime.HasValue ? withinCalcPaidOvertime.GetValueOrDefault() + day.withinCalcPaidOvertime.GetValueOrDefault() : (double?)null;
            ConvertedAnnualLeave = ConvertedAnnualLeave.HasValue || day.ConvertedAnnualLeave.HasValue ? ConvertedAnnualLeave.GetValueOrDefault() + day.ConvertedAnnualLeave.GetValueOrDefault() : (double?)null;
            ConvertedAnnualLeaveAsDays = ConvertedAnnualLeaveAsDays.HasValue || day.ConvertedAnnualLeaveAsDays.HasValue ? ConvertedAnnualLeaveAsDays.GetValueOrDefault() + day.ConvertedAnnualLeaveAsDays.GetValueOrDefault() : (double?)null;
            // The counts are added last; they have no not-set state.
            dailyDurationEntries += day.dailyDurationEntries;
            dailyTimeFrameEntries += day.dailyTimeFrameEntries;
        }
    }
}
