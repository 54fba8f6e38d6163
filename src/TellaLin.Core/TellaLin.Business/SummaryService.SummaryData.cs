/*
 * Computes a user's monthly time summary from daily figures, and saves, loads or deletes stored
 * summaries. Private per-day helpers take a CalculatedSummaryData by ref and adjust it: paid
 * leave, sick and bank holiday hours under continued payment, expected work and paid time, and
 * short-time work. CalculateSummaryData loads settings, time entries, bank holidays and work
 * models, and gets each day's data from CalculateOneDay. It applies overtime limits while summing
 * the days, then runs OvertimeStartCut, AdjustPaymentForWageAccounting and the overtime caps in
 * that order to fill the monthly result. SaveSummary and DeleteSummary check the lock state before
 * calling SummaryStorage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Business.DataAccess;
using TellaLin.Business.Mappings;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Settings;
using TellaLin.Dao.Users;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Interfaces.HolidayService;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using PrilaVia.Data;
using PrilaVia.Utils;

namespace TellaLin.Business
{
    /// <inheritdoc cref="ISummaryService" />
    public partial class SummaryService : BusinessServiceBase, ISummaryService, ITellaLinService
    {
        /// <summary>
        ///     Korrigiert PaidTime für Krank, Urlaub, Feiertag, wenn es sich um Lohnfortzahlung handelt
        ///     Aktualisiert auch die Felder paidLeave, paidSick und paidBankHoliday in dailyCalcsData
        /// </summary>
        /// <param name="dailyCalcData">Tägliche Summendaten vom Tag, für den die Kalkulationseinstellungen gelten</param>
        /// <param name="contract">Vertragsart des Nutzers (Angestellter, etc)</param>
        /// <param name="workday">Arbeitstag-Arbeitsmodell, für den die ggf. korrigierte Arbeitsstundenzahl gelten muss</param>
        /// <param name="averagePayout">
        ///     Durchschnittliche Lohnfortzahlungen für drei und sechs Monate.
        ///     Das Array enthält Nullen, falls die Berechnung deaktiviert ist, und bei zunächst keinen Lohnfortzahlungen über alle Monate.
        /// </param>
        private void UpdatePaidTimeBasedOnContinuedPayment(ref CalculatedSummaryData dailyCalcData, WorkContract contract, IWorkday workday, double?[] averagePayout, ICalculationInternals calculationInternals)
        {
            // PaidTime starts equal to WorkTime, so every early return below leaves the workday
            // paying its regular hours. Only the continued-payment path further down overwrites
            // it.
            workday.PaidTime = workday.WorkTime;

            // The payout method is chosen by the day's usage alone. A usage other than leave, sick
            // or bank holiday, a day count of 0, or a disabled setting keeps Disabled.
            var continuedPayment = ContinuedPayment.Disabled;
            switch (dailyCalcData.usage)
            {
                case TimeEntryType.Leave:
                    if (dailyCalcData.leaveAsDays > 0 && calculationInternals.LeavePayoutCalculation != ContinuedPayment.Disabled)
                    {
                        continuedPayment = calculationInternals.LeavePayoutCalculation;
                    }

                    break;
                case TimeEntryType.Sick:
                    if (dailyCalcData.sickAsDays > 0 && calculationInternals.SickPayoutCalculation != ContinuedPayment.Disabled)
                    {
                        continuedPayment = calculationInternals.SickPayoutCalculation;
                    }

                    break;
                case TimeEntryType.BankHoliday:
                    if (dailyCalcData.bankHolidayAsDays > 0 && calculationInternals.BankHolidayPayoutCalculation != ContinuedPayment.Disabled)
                    {
                        continuedPayment = calculationInternals.BankHolidayPayoutCalculation;
                    }

                    break;
            }

            // The enum value indexes averagePayout directly. CalculateSummaryData writes only the
            // three- and six-month slots, and only when some setting uses them, so any other
            // choice reads null and takes the unchanged path below.
            double? payout = averagePayout[(int) continuedPayment];
            // With ProhibitPaymentBelowRegularTime set, an average below the day's regular work
            // time is dropped. For example, an average of 6 with WorkTime 8 becomes null, so the
            // regular hours are paid instead.
            if (payout.HasValue && calculationInternals.ProhibitPaymentBelowRegularTime && payout < workday.WorkTime)
            {
                //Lohnfortzahlung entspricht der normalen Abrechnung
                payout = null;
            }

            // Without a usable average, the paid fields copy the booked hours. Company car
            // contracts get 0 paid bank holiday hours here as well as further down.
            if (payout == null)
            {
                dailyCalcData.paidLeave = dailyCalcData.leave;
                dailyCalcData.paidSick = dailyCalcData.sick;

                if (contract != WorkContract.CompanyCar)
                {
                    dailyCalcData.paidBankHoliday = dailyCalcData.bankHoliday;
                }
                else
                {
                    dailyCalcData.paidBankHoliday = 0;
                }

                return;
            }

            //Verrechnung
            double hourCount = workday.WorkTime / workday.EstimatedFractionOfDay;
            // hourCount scales the day's work time up to a full day, and dayCount expresses that
            // full day in average-payout units. Example: WorkTime 4 at fraction 0.5 gives 8 hours;
            // a payout of 7 gives dayCount 8/7, and PaidTime becomes 7 * 0.5 = 3.5.
            double dayCount = hourCount / payout.Value;
            workday.PaidTime = payout.Value * workday.EstimatedFractionOfDay;

            // Einsatz von bezahltem Urlaub
            if (dailyCalcData.leaveAsDays > 0 && calculationInternals.LeavePayoutCalculation != ContinuedPayment.Disabled)
            {
                // The leave, sick and bank holiday blocks all use the payout picked by usage
                // above, even when their own type differs from usage. dayCount is 0 when WorkTime
                // is 0 and NaN for 0/0. In both cases the paid hours are PaidTime times the booked
                // days instead of a division.
                if (dayCount == 0 || double.IsNaN(dayCount))
                {
                    dailyCalcData.paidLeave = workday.PaidTime * dailyCalcData.leaveAsDays;
                }
                else if (dailyCalcData.leave == 0)
                {
                    // Leave booked in days but with no hours is paid as a single PaidTime,
                    // whatever leaveAsDays is.
                    dailyCalcData.paidLeave = workday.PaidTime;
                }
                else
                {
                    // Dividing the booked hours by dayCount converts them to average pay. With the
                    // numbers above, 4 booked hours / (8/7) gives 3.5.
                    dailyCalcData.paidLeave = dailyCalcData.leave / dayCount;
                }
            }
            else
            {
                // Leave without continued payment stays at its booked hours.
                dailyCalcData.paidLeave = dailyCalcData.leave;
            }

            // Einsatz von bezahltem Krankengeld
            if (dailyCalcData.sickAsDays > 0 && calculationInternals.SickPayoutCalculation != ContinuedPayment.Disabled)
            {
                // Sick time follows the same three cases as leave, using sick hours and sick days.
                if (dayCount == 0 || double.IsNaN(dayCount))
                {
                    dailyCalcData.paidSick = workday.PaidTime * dailyCalcData.sickAsDays;
                }
                else if (dailyCalcData.sick == 0)
                {
                    dailyCalcData.paidSick = workday.PaidTime;
                }
                else
                {
                    dailyCalcData.paidSick = dailyCalcData.sick / dayCount;
                }
            }
            else
            {
                dailyCalcData.paidSick = dailyCalcData.sick;
            }

            // Einsatz von bezahltem Feiertag
            if (contract != WorkContract.CompanyCar)
            {
                // Only non-company-car contracts reach this; the bank holiday follows the same
                // three cases as leave.
                if (dailyCalcData.bankHolidayAsDays > 0 && calculationInternals.BankHolidayPayoutCalculation != ContinuedPayment.Disabled)
                {
                    if (dayCount == 0 || double.IsNaN(dayCount))
                    {
                        dailyCalcData.paidBankHoliday = workday.PaidTime * dailyCalcData.bankHolidayAsDays;
                    }
                    else if (dailyCalcData.bankHoliday == 0)
                    {
                        dailyCalcData.paidBankHoliday = workday.PaidTime;
                    }
                    else
                    {
                        dailyCalcData.paidBankHoliday = dailyCalcData.bankHoliday / dayCount;
                    }
                }
                else
                {
                    dailyCalcData.paidBankHoliday = dailyCalcData.bankHoliday;
                }
            }
            else
            {
                dailyCalcData.paidBankHoliday = 0;
            }
        }

        /// <summary>
        /// Subtracts absence and unpaid sick hours from paid bank holiday time, floored at 0. For
        /// example, 8 - 3 - 2 gives 3, and 8 - 6 - 4 gives 0.
        /// </summary>
        private void ReducePaidBankHolidayByAbsence(ref CalculatedSummaryData dailyCalcData)
        {
            dailyCalcData.paidBankHoliday = Math.Max(0, dailyCalcData.paidBankHoliday - dailyCalcData.absence - dailyCalcData.sickNotPaid);
        }

        /// <summary>
        ///     Berechnet die Anzahl der erwarteten bezahlten Arbeitsstunden für den aktuellen Tag und aktualisiert damit die Kalkulationsdaten.
        /// </summary>
        /// <param name="dailyCalcData">Tägliche Summendaten vom Tag, für den die Kalkulationseinstellungen gelten</param>
        /// <param name="workday">Arbeitstag-Arbeitsmodell, für den die ggf. korrigierte Arbeitsstundenzahl gelten muss</param>
        /// <param name="contract">Vertragsart des Nutzers (Angestellter, etc)</param>
        private void UpdateEstimatedPaidTime(ref CalculatedSummaryData dailyCalcData, IWorkday workday, WorkContract contract)
        {
            // The work time estimate is saved and restored around the shared calculation, so only
            // estimatedPaidtime changes. The changes that method makes to bankHoliday and
            // bankHolidayAsDays are kept.
            double estimatedWorktime = dailyCalcData.estimatedWorktime;

            UpdateEstimatedPaidAndWorkTime(ref dailyCalcData, workday, contract);

            dailyCalcData.estimatedWorktime = estimatedWorktime;
        }

        /// <summary>
        ///     Berechnet die Anzahl der erwarteten Arbeitsstunden für den aktuellen Tag und aktualisiert damit die Kalkulationsdaten.
        /// </summary>
        /// <param name="dailyCalcData">Tägliche Summendaten vom Tag, für den die Kalkulationseinstellungen gelten</param>
        /// <param name="workday">Arbeitstag-Arbeitsmodell, für den die ggf. korrigierte Arbeitsstundenzahl gelten muss</param>
        /// <param name="contract">Vertragsart des Nutzers (Angestellter, etc)</param>
        private void UpdateEstimatedWorkTime(ref CalculatedSummaryData dailyCalcData, IWorkday workday, WorkContract contract)
        {
            // The paid time estimate is saved and restored around the shared calculation, so only
            // estimatedWorktime changes. The changes that method makes to bankHoliday and
            // bankHolidayAsDays are kept.
            double estimatedPaidtime = dailyCalcData.estimatedPaidtime;

            UpdateEstimatedPaidAndWorkTime(ref dailyCalcData, workday, contract);

            dailyCalcData.estimatedPaidtime = estimatedPaidtime;
        }

        /// <summary>
        /// Sets estimatedWorktime and estimatedPaidtime from the workday model, reduced by absence
        /// and unpaid sick hours; on bank holidays it also trims bankHoliday and bankHolidayAsDays.
        /// Only bankHolidayAsDays values of exactly 0, 1 or 0.5 change the estimates; any other
        /// value leaves both untouched.
        /// </summary>
        private void UpdateEstimatedPaidAndWorkTime(ref CalculatedSummaryData dailyCalcData, IWorkday workday, WorkContract contract)
        {
            //absence includes sick (unpaid sick and sick only from time entries)

            var sickHours = dailyCalcData.absence + dailyCalcData.sickNotPaid;
            var sickDays = dailyCalcData.absenceAsDays + dailyCalcData.sickNotPaidAsDays;
            var estimatedWorkTimeValue = workday.EstimatedWorkTime;
            var estimatedPaidTimeValue = workday.EstimatedPaidTime;
            // A dynamic model with no fixed estimate uses the day's booked hours as the estimate,
            // and the paid variant uses the paid fields. sickHours is added here because it is
            // subtracted again below, so the result equals the other booked hours.
            if (workday.DynamicWorktime)
            {
                if (estimatedWorkTimeValue == 0)
                {
                    estimatedWorkTimeValue = dailyCalcData.worktime + dailyCalcData.sick + dailyCalcData.leave + dailyCalcData.bankHoliday + dailyCalcData.specialLeave
                        + sickHours;
                }

                if (estimatedPaidTimeValue == 0)
                {
                    estimatedPaidTimeValue = dailyCalcData.worktime + dailyCalcData.paidSick + dailyCalcData.paidLeave + dailyCalcData.paidBankHoliday + dailyCalcData.specialLeave
                        + sickHours;
                }
            }

            // Without a bank holiday, the estimates are the model values minus absence and unpaid
            // sick hours, floored at 0. For example, an estimate of 8 with 2 absence and 1 unpaid
            // sick hour gives 5.
            if (dailyCalcData.bankHolidayAsDays == 0)
            {
                dailyCalcData.estimatedWorktime = Math.Max(0, estimatedWorkTimeValue - sickHours);
                dailyCalcData.estimatedPaidtime = Math.Max(0, estimatedPaidTimeValue - sickHours);

                return;
            }

            // Feiertag: In allen Fällen, in denen man nach Vertrag nicht arbeiten muss UND er bezahlt wird:
            if (dailyCalcData.bankHolidayAsDays == 1)
            {
                // Holiday hours are capped at the expected work time and holiday days at the
                // model's fraction of a day. Both are then reduced by sick and special leave, so
                // time booked as those no longer counts as holiday.
                dailyCalcData.bankHoliday = Math.Min(dailyCalcData.bankHoliday, estimatedWorkTimeValue);
                dailyCalcData.bankHolidayAsDays = Math.Min(dailyCalcData.bankHolidayAsDays, workday.EstimatedFractionOfDay);
                //2019-02-20 Anpassung der "Estimated *time" um bezahlte Abwesenheitszeiten: 
                dailyCalcData.bankHoliday = Math.Max(0, dailyCalcData.bankHoliday - sickHours - dailyCalcData.specialLeave);
                dailyCalcData.bankHolidayAsDays = Math.Max(0, dailyCalcData.bankHolidayAsDays - sickDays - dailyCalcData.specialLeaveAsDays);

                // Only company car contracts keep a work time target on a full bank holiday;
                // Employee and all other contracts get 0 work time. Paid time is reduced by sick
                // hours for every contract.
                if (contract == WorkContract.CompanyCar)
                {
                    dailyCalcData.estimatedWorktime = Math.Max(0, estimatedWorkTimeValue - sickHours); //Firmenwagenfahrer hat soll also von der Arbeitszeit bezahlte Abwesenheiten abgezogen
                    dailyCalcData.estimatedPaidtime = Math.Max(0, estimatedPaidTimeValue - sickHours);
                }
                else if (contract == WorkContract.Employee)
                {
                    dailyCalcData.estimatedWorktime = 0;
                    dailyCalcData.estimatedPaidtime = Math.Max(0, estimatedPaidTimeValue - sickHours);
                }
                else
                {
                    dailyCalcData.estimatedWorktime = 0; //Nach ArbZG hat man auch im Krankheitsfall frei.
                    dailyCalcData.estimatedPaidtime = Math.Max(0, estimatedPaidTimeValue - sickHours);
                }

                return;
            }

            // Wenn es 0.5 Feiertage gibt
            if (dailyCalcData.bankHolidayAsDays == 0.5)
            {
                dailyCalcData.bankHoliday = Math.Min(dailyCalcData.bankHoliday, estimatedWorkTimeValue);
                dailyCalcData.bankHolidayAsDays = Math.Min(dailyCalcData.bankHolidayAsDays, workday.EstimatedFractionOfDay);

                // Sick time first fills the half of the day that is not a holiday, and only the
                // rest reduces holiday time. Example: estimate 8, holiday 4 h and 0.5 d, fraction
                // 1, sick 6 h and 0.75 d. That gives effective sick 4 h and 0.5 d, a holiday
                // reduction of 2 h and 0.25 d, and leaves 2 holiday hours and 0.25 days.
                var effectiveSickHours = Math.Max(0, Math.Min(sickHours, estimatedWorkTimeValue - dailyCalcData.bankHoliday));
                var effectiveSickDays = Math.Max(0, Math.Min(sickDays, workday.EstimatedFractionOfDay - dailyCalcData.bankHolidayAsDays));
                var effectiveHolidayHours = Math.Max(0, Math.Min(dailyCalcData.bankHoliday, sickHours - effectiveSickHours));
                var effectiveHolidayDays = Math.Max(0, Math.Min(dailyCalcData.bankHolidayAsDays, sickDays - effectiveSickDays));

                if (contract == WorkContract.CompanyCar)
                {
                    dailyCalcData.estimatedWorktime = Math.Max(0, estimatedWorkTimeValue - sickHours); //Firmenwagenfahrer hat soll also von der Arbeitszeit bezahlte Abwesenheiten abgezogen
                    dailyCalcData.estimatedPaidtime = Math.Max(0, estimatedPaidTimeValue - sickHours);
                }
                else
                {
                    // The int cast truncates, so only a fraction of at least 1 takes the first
                    // form, which removes both holiday and effective sick hours; in the example it
                    // gives 8 - 4 - 4 = 0. A fraction below 1 subtracts only the effective sick
                    // hours.
                    dailyCalcData.estimatedWorktime = (int)workday.EstimatedFractionOfDay == 1 ? Math.Max(0, estimatedWorkTimeValue - dailyCalcData.bankHoliday - effectiveSickHours) : Math.Max(0, estimatedWorkTimeValue - effectiveSickHours);
                    dailyCalcData.estimatedPaidtime = Math.Max(0, estimatedPaidTimeValue - sickHours);
                }

                dailyCalcData.bankHoliday = Math.Max(0, dailyCalcData.bankHoliday - effectiveHolidayHours);
                dailyCalcData.bankHolidayAsDays = Math.Max(0, dailyCalcData.bankHolidayAsDays - effectiveHolidayDays);
            }
        }

        /// <summary>
        ///     Switches the workday model if a special short time working model model applies for this day.
        /// </summary>
        /// <param name="workday">workday model</param>
        /// <param name="dailyCalcData"><see cref="ISummary"/></param>
        /// <param name="contract">work contract of user</param>
        private void SwitchWorkModelForShortTimeWork(ref IWorkday workday, CalculatedSummaryData dailyCalcData, WorkContract contract)
        {
            // Days without short-time work keep their model unchanged.
            if (!workday.IsShortTimeWorkToday)
            {
                return;
            }

            // Switching model to regular model (necessary since all results are based on static work day model)
            var regularWorkday = workday;
            // The ref parameter is replaced by a stub built from the regular model, with the
            // short-time model passed to it through SetRegularModel. The caller then works with
            // the regular model from here on.
            workday = new WorkdayStub(workday.RegularWorkday);
            workday.SetRegularModel(true, regularWorkday);
        }

        /// <summary>
        ///     Reduces the paid sick time by the short time work missing hours, removes possibly bank holiday time by not getting
        ///     paid and calculates the total short time work time
        ///     (only where short time work applies)
        /// </summary>
        /// <param name="dailyCalcData"><see cref="CalculatedSummaryData"/></param>
        /// <param name="workday">workday model of today</param>
        /// <param name="contract"><see cref="WorkContract"/></param>
        private void UpdateShortTimeWorkPerMonthCalculation(ref CalculatedSummaryData dailyCalcData, IWorkday workday, WorkContract contract)
        {
            if (!workday.IsShortTimeWorkToday)
            {
                // Days without short-time work contribute no short-time hours.
                dailyCalcData.shortTimeWork = 0;
                return;
            }

            // newPaidSick is the part of paid sick time above the day's estimated work time, and
            // subtracting it caps paidSick at that estimate. For example, paidSick 8 with
            // EstimatedWorkTime 5 gives 3, leaving paidSick at 5.
            var newPaidSick = Math.Max(0, dailyCalcData.paidSick - workday.EstimatedWorkTime);
            dailyCalcData.paidSick -= newPaidSick;

            // Short-time hours are the regular model's paid time minus every hour accounted for
            // that day; company car contracts leave bank holiday hours out. No floor is applied,
            // so accounted hours above the regular paid time give a negative value. For example, a
            // regular 8 with 5 paid sick and nothing else gives 3.
            dailyCalcData.shortTimeWork = workday.RegularWorkday.EstimatedPaidTime - (dailyCalcData.worktime + dailyCalcData.paidSick + dailyCalcData.paidLeave + dailyCalcData.takenOvertime + dailyCalcData.specialLeave + dailyCalcData.sickNotPaid + dailyCalcData.absence +
                (contract != WorkContract.CompanyCar ? dailyCalcData.paidBankHoliday : 0));
        }

        private double CalculateMonthlySurchargedOvertime(CalculatedSummaryData monthlyCalcData, ICalculationInternals calculationInternals)
        {
            // Compute monthly surcharged overtime (always calculated when calculating month summary)
            double monthlySurchargedOvertime;
            // Disabled gives 0, and NormalPlusOvertime uses only positive monthly overtime. The
            // spare-time mode counts work plus spare time above the start threshold, e.g. 170 + 5
            // - 160 = 15, treating a missing threshold as 0. Any other enum value throws.
            switch (calculationInternals.MonthlyOvertimeSurcharge)
            {
                case OvertimeSurcharge.Disabled:
                    monthlySurchargedOvertime = 0;
                    break;

                case OvertimeSurcharge.NormalPlusOvertime:
                    monthlySurchargedOvertime = monthlyCalcData.overtime > 0 ? monthlyCalcData.overtime : 0;
                    break;

                case OvertimeSurcharge.NormalPlusOvertimeAndSpareTime:
                    monthlySurchargedOvertime =
                        Math.Max(0, monthlyCalcData.worktime + monthlyCalcData.sparetime - (calculationInternals.MonthlyOvertimeSurchargeStart ?? 0));
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            return monthlySurchargedOvertime;
        }

        /// <summary>
        /// Builds the summary for firstDate to lastDate: settings and entries are loaded, each day
        /// is computed through CalculateOneDay, and overtime limits are applied while summing. It
        /// then derives the month's overtime, paid and unpaid time and the carried total. The out
        /// dictionary holds one entry per day that has a work model.
        /// </summary>
        protected internal virtual CalculatedSummaryData CalculateSummaryData(ITellaLinConnection connection, Guid userId, WorkContract contract, WagePayment wagePayment, double? paidTime, double? maxPaidTime, Guid countryId, Guid districtId, DateTime firstDate, DateTime lastDate,
            Tuple<LeaveCalculation, double> leaveCalculation, OvertimeCutMode cutMode, bool isOvertimePaymentCalculated, double maxOvertime, double preOvertime, double? endCalcOvertime, double paidOvertime, double decreasePaidTime,
            double missingHoursCompensation, double overtimeStartsAt, bool exceptionForMinusWorkingTimeAccount, double lowerOvertimeLimit, double previousMonthOvertime,
            out Dictionary<DateTime, CalculatedSummaryData> dailyCalculation)
        {
            dailyCalculation = new Dictionary<DateTime, CalculatedSummaryData>();
            var monthlyCalcData = new CalculatedSummaryData();
            monthlyCalcData.ResetData();

            // These collect the excess above a limit across the month. They stay null while no day
            // exceeds a limit, and later branches test for that null rather than for 0.
            double? calcOvertimeWithinCalcOvertimeLimit = null;
            double? calcPaidOvertimeWithinCalcOvertimeLimit = null;

            // Stays true until the first day with a limit, which adds previousMonthOvertime to the
            // running month overtime once. Later steps check this flag to remove that carry-over
            // again.
            var calculateFirstMonthPreviousOvertime = true;
            // Sum of the daily overtime cut off by the limits; it is later deducted from unpaid
            // time.
            double reducedOvertimeThroughLimit = 0;

            // Anzahl Zeiteinträge / Abwesenheiten / Feiertage
            IMergedSalaryExport calculationInternals = ConfigurationProvider.LoadCalculationInternalsByUser(connection, userId);

            // Abwesenheitszeiträume oder sonstiges für den Zeitraum, bzw. Monat ist egal
            var timeEntryFilter = new TimeEntryFilter(TimeEntryFilter.OrderByDate)
            {
                LogonTime = firstDate,
                LogoffTime = lastDate,
                UserId = userId,
                ShowWeekends = false,
                ShowWeekdays = false,
                ShowMissingdays = true,
                ShowPublicHolidays = false,
                MergeOvernightEntries = calculationInternals.OvernightEntries == OvernightEntries.Yes
            };
            var monthTimeEntries = TimeEntryService.SearchTimeEntries(connection, timeEntryFilter);
            // Indexed by ContinuedPayment. Slots stay null unless a setting uses that average, and
            // only Employee and CompanyCar contracts get averages at all.
            var averagePayouts = new double?[3];
            if (contract == WorkContract.Employee || contract == WorkContract.CompanyCar)
            {
                if (calculationInternals.SickPayoutCalculation == ContinuedPayment.ThreeMonthAverage || calculationInternals.LeavePayoutCalculation == ContinuedPayment.ThreeMonthAverage
                    || calculationInternals.BankHolidayPayoutCalculation == ContinuedPayment.ThreeMonthAverage)
                {
                    averagePayouts[(int) ContinuedPayment.ThreeMonthAverage] = CalculateAveragePayoutLastMonths(connection, userId, firstDate, 3);
                }

                if (calculationInternals.SickPayoutCalculation == ContinuedPayment.SixMonthAverage || calculationInternals.LeavePayoutCalculation == ContinuedPayment.SixMonthAverage
                    || calculationInternals.BankHolidayPayoutCalculation == ContinuedPayment.SixMonthAverage)
                {
                    averagePayouts[(int) ContinuedPayment.SixMonthAverage] = CalculateAveragePayoutLastMonths(connection, userId, firstDate, 6);
                }
            }

            //Bankfeiertage wurden evtl. außerhalb des eigentlichen Monats geholt. Dann werden sie nun doch gebraucht
            var bankHolidays = HolidayService.GetBankHolidays(connection, userId, firstDate, lastDate) ?? new List<ITimeEntry>();
            // Bank holidays are appended so that each day's FindAll below sees them; a null result
            // counts as none.
            monthTimeEntries.AddRange(bankHolidays);

            // Models are loaded for the whole calendar months around the range. A short-time day
            // in those months but outside firstDate to lastDate still triggers the switch below.
            var workModels = WorkModelService.GetWorkDayModels(connection, userId, firstDate.FirstDateInMonth(), lastDate.LastDateInMonth());

            // With short-time work, overtime is not paid out. A maxOvertime of 0 under
            // CutOvertimeEnd adds at most 0 of this month's unused overtime to the total, so only
            // a negative balance is carried.
            if (workModels.Any(wm => wm.Value.IsShortTimeWorkToday))
            {
                isOvertimePaymentCalculated = false;
                cutMode = OvertimeCutMode.CutOvertimeEnd;
                maxOvertime = 0;
            }

            //iterating over all days
            for (var day = firstDate.Date; day <= lastDate.Date; day = day.AddDays(1))
            {
                // Days without a work model produce no daily entry and add nothing to the month.
                if (!workModels.ContainsKey(day))
                {
                    continue;
                }

                var date = day;
                var dayTimeEntries = monthTimeEntries.FindAll(match => match.BookingDate == date);
                var tomorrow = day.AddDays(1);
                // The next day's bank holiday is looked up in the holiday list only and may be
                // null.
                var tomorrowsBankholiday = bankHolidays.FirstOrDefault(h => h.LogonDate == tomorrow);
                var dailyCalcData = CalculateOneDay(dayTimeEntries, leaveCalculation, workModels[day], averagePayouts, calculationInternals, contract, tomorrowsBankholiday);

                // Limit handling runs only on days that carry an overtime or paid overtime limit.
                // A paid overtime limit of 0 or more takes priority over the plain one.
                if (dailyCalcData.overtimeLimit != null || dailyCalcData.paidOvertimeLimit != null)
                {
                    var isPaidOvertime = (dailyCalcData.paidOvertimeLimit != null) && (dailyCalcData.paidOvertimeLimit >= 0);
                    var calcOvertime = monthlyCalcData.overtime + dailyCalcData.overtime;
                    // otWithinCap is the room left under the limit before today. If the month is
                    // already above the limit, it is negative and the day's overtime turns
                    // negative below.
                    var otWithinCap = isPaidOvertime
                        ? dailyCalcData.paidOvertimeLimit.GetValueOrDefault() - monthlyCalcData.overtime
                        : dailyCalcData.overtimeLimit.GetValueOrDefault() - monthlyCalcData.overtime;

                    // previousMonthOvertime enters the running total once, on the first limited
                    // day, so the limit applies to carried plus current overtime.
                    if (calculateFirstMonthPreviousOvertime)
                    {
                        calculateFirstMonthPreviousOvertime = false;
                        calcOvertime += previousMonthOvertime;
                        otWithinCap -= previousMonthOvertime;

                        monthlyCalcData.overtime += previousMonthOvertime;
                    }

                    // Example: a limit of 10, month overtime of 8 so far and 5 today give
                    // calcOvertime 13 and otWithinCap 2. Then 3 hours go to
                    // reducedOvertimeThroughLimit and the day keeps 2.
                    if ((!isPaidOvertime && calcOvertime > dailyCalcData.overtimeLimit) || (isPaidOvertime && calcOvertime > dailyCalcData.paidOvertimeLimit))
                    {
                        reducedOvertimeThroughLimit += dailyCalcData.overtime - otWithinCap;

                        dailyCalcData.overtime = otWithinCap;
                        if (calculationInternals.DailyOvertimeSurcharge != OvertimeSurcharge.Disabled)
                        {
                            dailyCalcData.surchargedOvertime += otWithinCap;
                        }

                        // A paid limit records the excess over the limit (3 in the example) on
                        // both the day and the month. Otherwise, the month total before today
                        // minus the limit is accumulated.
                        if (isPaidOvertime)
                        {
                            dailyCalcData.withinCalcPaidOvertime = (dailyCalcData.withinCalcPaidOvertime ?? 0) + calcOvertime - (double) dailyCalcData.paidOvertimeLimit;
                            calcPaidOvertimeWithinCalcOvertimeLimit = (calcPaidOvertimeWithinCalcOvertimeLimit ?? 0) + calcOvertime - (double) dailyCalcData.paidOvertimeLimit;
                        }
                        else
                        {
                            calcOvertimeWithinCalcOvertimeLimit = (calcOvertimeWithinCalcOvertimeLimit ?? 0) + (monthlyCalcData.overtime - (double) dailyCalcData.overtimeLimit);
                        }
                    }
                }

                dailyCalculation.Add(day, dailyCalcData);
                // Added after the limit cut, so the running overtime seen by the next day already
                // includes it.
                monthlyCalcData.Add(dailyCalcData);
            }

            // Assign a few values into the final ICalculatedSummary
            monthlyCalcData.monthlySurchargedOvertime = CalculateMonthlySurchargedOvertime(monthlyCalcData, calculationInternals);
            // The monthly surcharged overtime is added on top of the daily surcharges summed so
            // far.
            monthlyCalcData.surchargedOvertime += monthlyCalcData.monthlySurchargedOvertime;

            // calculatedOvertime excludes the previous month's carry-over when it was folded in.
            // OvertimeStartCut sees the total including the carry-over, which is then removed
            // again.
            monthlyCalcData.calculatedOvertime = calculateFirstMonthPreviousOvertime ? monthlyCalcData.overtime : monthlyCalcData.overtime - previousMonthOvertime;
            monthlyCalcData.overtime = OvertimeStartCut(previousMonthOvertime, monthlyCalcData.overtime, overtimeStartsAt, exceptionForMinusWorkingTimeAccount);
            if (!calculateFirstMonthPreviousOvertime)
            {
                monthlyCalcData.overtime -= previousMonthOvertime;
            }

            // maxPaidTime must be set before AdjustPaymentForWageAccounting, which caps paid time
            // by it. paidTime keeps the passed value only where that method does not overwrite it.
            monthlyCalcData.paidTime = paidTime;
            monthlyCalcData.maxPaidTime = maxPaidTime;
            monthlyCalcData.withinCalcPaidOvertime = calcPaidOvertimeWithinCalcOvertimeLimit;

            monthlyCalcData = AdjustPaymentForWageAccounting(contract, wagePayment, lowerOvertimeLimit, previousMonthOvertime, reducedOvertimeThroughLimit, monthlyCalcData);

            // When overtime payment is calculated, paid overtime starts at 0 and is derived at the
            // end from what the caps removed.
            if (isOvertimePaymentCalculated)
            {
                monthlyCalcData.paidOvertime = 0;
            }
            else
            {
                monthlyCalcData.paidOvertime = paidOvertime;
            }

            monthlyCalcData.missingHoursCompensation = missingHoursCompensation;
            monthlyCalcData.decreasePaidTime = decreasePaidTime;

            var unusedOvertime = monthlyCalcData.overtime - monthlyCalcData.paidOvertime;

            // For Employee and CompanyCar with a paid time, this turns unusedOvertime into
            // unpaidTime minus paidOvertime, so the unpaid hours replace the raw overtime.
            if ((contract == WorkContract.Employee || contract == WorkContract.CompanyCar) && monthlyCalcData.paidTime != null)
            {
                unusedOvertime += monthlyCalcData.unpaidTime - monthlyCalcData.overtime;
            }

            // True when a monthly limit is positive and some day exceeded that kind of limit.
            var overtimeWithinPaidOtCV = monthlyCalcData.paidOvertimeLimit > 0 && calcPaidOvertimeWithinCalcOvertimeLimit != null
                                         || monthlyCalcData.overtimeLimit > 0 && calcOvertimeWithinCalcOvertimeLimit != null;

            // Example with preOvertime 10, unusedOvertime 30, maxOvertime 20 and no compensations.
            // CutOvertimeStart caps the whole total at 20, while CutOvertimeEnd caps only the
            // month's part, giving 10 + 20 = 30.
            if (cutMode == OvertimeCutMode.CutOvertimeStart)
            {
                monthlyCalcData.totalOvertime = Math.Min(preOvertime + unusedOvertime + monthlyCalcData.missingHoursCompensation + monthlyCalcData.decreasePaidTime, maxOvertime);
            }
            else if (cutMode == OvertimeCutMode.CutOvertimeEnd)
            {
                monthlyCalcData.totalOvertime = preOvertime + Math.Min(unusedOvertime, maxOvertime) + monthlyCalcData.missingHoursCompensation + monthlyCalcData.decreasePaidTime;
            }
            else if (overtimeWithinPaidOtCV)
            {
                monthlyCalcData.totalOvertime = unusedOvertime + preOvertime + monthlyCalcData.missingHoursCompensation + monthlyCalcData.decreasePaidTime;

                // The paidOvertime passed in is added back when overtime payment is not calculated
                // and a paid limit was exceeded.
                if (!isOvertimePaymentCalculated && calcPaidOvertimeWithinCalcOvertimeLimit != null)
                {
                    monthlyCalcData.totalOvertime += paidOvertime;
                }
            }
            else
            {
                monthlyCalcData.totalOvertime = preOvertime + unusedOvertime + monthlyCalcData.missingHoursCompensation + monthlyCalcData.decreasePaidTime;
            }

            if (isOvertimePaymentCalculated)
            {
                // endCalcPaidOvertime is the uncapped total minus the capped one, i.e. what the
                // cap removed. decreasePaidTime is not in the first sum, so it lowers this amount.
                // In the example it is 40 - 20 = 20 for CutOvertimeStart and 40 - 30 = 10 for
                // CutOvertimeEnd.
                monthlyCalcData.endCalcPaidOvertime = preOvertime + unusedOvertime + monthlyCalcData.missingHoursCompensation - monthlyCalcData.totalOvertime;
                monthlyCalcData.paidOvertime = (double) monthlyCalcData.endCalcPaidOvertime + (calcPaidOvertimeWithinCalcOvertimeLimit ?? 0);
            }
            else if (calcPaidOvertimeWithinCalcOvertimeLimit != null)
            {
                // Without calculated payment, paid overtime becomes the excess over the paid
                // limit.
                monthlyCalcData.paidOvertime = calcPaidOvertimeWithinCalcOvertimeLimit ?? 0;
            }

            return monthlyCalcData;
        }

        /// <summary>
        /// Sets paid and unpaid time of the summary from its active hours and the wage payment
        /// mode; the caller continues with the returned object.
        /// </summary>
        protected internal virtual CalculatedSummaryData AdjustPaymentForWageAccounting(WorkContract contract, WagePayment wagePayment, double lowerOvertimeLimit, double previousMonthOvertime, double? reducedOvertimeThroughLimit, CalculatedSummaryData calcData)
        {
            // Free contracts and wage payment None keep their paid time as it is and report no
            // unpaid time.
            if (contract == WorkContract.Free || contract == WorkContract.ContractFree || wagePayment == WagePayment.None)
            {
                calcData.unpaidTime = 0;
                return calcData;
            }

            // Active time (sdhould be equal to working time (not equal for employee because of bank holiday time?)
            var activeTime = calcData.paidLeave + calcData.worktime + calcData.specialLeave + calcData.paidSick + calcData.shortTimeWork;
            // Bank holiday hours count as active time only for Employee.
            if (contract == WorkContract.Employee)
            {
                activeTime += calcData.paidBankHoliday;
            }

            // Compute paid time for current summary (always calculated when calculating month summary so it should be not null, but just in case)
            switch (wagePayment)
            {
                case WagePayment.Unlimited:
                    // A missing maxPaidTime caps at 0, so paid time is 0 in this mode and in
                    // Standard and OvertimeIncluded. Any wagePayment not listed here leaves
                    // paidTime unchanged.
                    calcData.paidTime = Math.Min(calcData.maxPaidTime ?? 0, activeTime);
                    break;

                case WagePayment.Standard:
                    calcData.paidTime = Math.Min(calcData.maxPaidTime ?? 0, activeTime + calcData.takenOvertime);
                    break;

                case WagePayment.OvertimeIncluded:
                    //include considering the previous month overtime and the given limit
                    calcData.paidTime = Math.Max(0, Math.Min(calcData.maxPaidTime ?? 0, activeTime + previousMonthOvertime - lowerOvertimeLimit));
                    break;
                case WagePayment.EstimatedOvertimeIncluded:
                    // Works like OvertimeIncluded, but the cap is the month's estimated paid time
                    // instead of maxPaidTime.
                    calcData.paidTime = Math.Max(0, Math.Min(calcData.estimatedPaidtime, activeTime + previousMonthOvertime - lowerOvertimeLimit));
                    break;
            }

            // Compute unpaid time for current summary (only important producing standard data export and XNumber storno data)
            calcData.unpaidTime = activeTime - calcData.paidTime.GetValueOrDefault() - (calcData.calculatedOvertime - calcData.overtime) - (reducedOvertimeThroughLimit ?? 0);

            // unpaidTime above is active time minus paid time, minus overtime removed by
            // OvertimeStartCut and by the daily limits. For example, 170 - 160 - (12 - 10) - 3 =
            // 5.
            return calcData;
        }

        /// <summary>
        /// Removes the first overtimeStartsCountingFrom hours of positive overtime, floored at 0.
        /// Zero or negative overtime passes unchanged, and a negative threshold counts as 0. For
        /// example, 12 with a threshold of 10 gives 2, and 8 gives 0.
        /// </summary>
        public double OvertimeStartCut(double previousMonthOvertime, double currentOvertime, double overtimeStartsCountingFrom, bool exceptionForMinusWorkingTimeAccount)
        {
            if (currentOvertime <= 0)
            {
                return currentOvertime;
            }

            overtimeStartsCountingFrom = Math.Max(0, overtimeStartsCountingFrom);

            var alteredOvertime = currentOvertime;
            // With the exception enabled, a negative previous month skips the cut, so 12 stays 12
            // after a previous balance of -5.
            if (!exceptionForMinusWorkingTimeAccount || previousMonthOvertime >= 0)
            {
                alteredOvertime = Math.Max(0, alteredOvertime - overtimeStartsCountingFrom);
            }

            return alteredOvertime;
        }

        /// <inheritdoc cref="ISummaryService.LoadYearlySummaryStatics"/>
        public List<IYearlySummaryStatics> LoadYearlySummaryStatics(ITellaLinConnection connection, List<Guid> staticIds)
        {
            IsNotNull(connection, "Connection");

            // A null list returns null and an empty list returns an empty list, both without
            // touching storage.
            if (staticIds == null)
            {
                return null;
            }

            if (!staticIds.Any())
            {
                return new List<IYearlySummaryStatics>();
            }

            return SummaryStorage.LoadYearlySummaryStatics(connection, staticIds);
        }

        /// <inheritdoc cref="ISummaryService.SaveSummary"/>
        public SummaryResult SaveSummary(ITellaLinConnection connection, ISummary current)
        {
            IsNotNull(connection, "Connection");
            IsNotNull(current, "Current Summary");

            // A locked summary may only be saved when the save changes the lock itself.
            if (current.Locked && !current.LockingChanged)
            {
                throw new TriedToChangeLockedSummaryException(current.Date);
            }

            // Prüfung if Summary valid (no entry before first or after last entry)
            SummaryStorage.GetTimeEntryRange(connection, current.UserId, out var userStartDate, out var userEndDate);

            // A user with no time entries at all gets Forecast without logging.
            if (userStartDate == null && userEndDate == null)
            {
                return SummaryResult.Forecast;
            }

            // Months after the month of the last entry are forecasts, and months before the first
            // entry's month are backcasts. Neither is stored.
            if (userEndDate == null || current.Date > userEndDate.Value.FirstDateInMonth())
            {
                LogService.LogMethodResult(GetType(), nameof(SaveSummary), $"Tried to save a forecast summary: {current.Year}-{current.Month}");
                return SummaryResult.Forecast;
            }

            if (userStartDate == null || current.Date < userStartDate.Value.FirstDateInMonth())
            {
                LogService.LogMethodResult(GetType(), nameof(SaveSummary), $"Tried to save a backcast summary: {current.Year}-{current.Month}");
                return SummaryResult.Backcast;
            }

            LogService.LogMethodInvocation(GetType(), nameof(SaveSummary), current.Year, "-", current.Month);

            // Recalculate WithinCalcPaidOvertime and PaidOvertime if month is changed afterward (month is opened and saved, without using recalculation)
            if (current.WithinCalcPaidOvertime != null || current.EndCalcPaidOvertime != null && current.IsPaidOvertimeCalculated)
            {
                // && binds tighter than ||, so a within-limit value alone triggers this, while an
                // end value does so only when paid overtime is calculated. PaidOvertime is rebuilt
                // as their sum, with null counted as 0.
                current.PaidOvertime = (current.WithinCalcPaidOvertime ?? 0) + (current.EndCalcPaidOvertime ?? 0);
            }

            SummaryStorage.SaveSummaries(connection, new List<ISummary> { current });
            // The lock change flag is cleared only after storage returns, so a save that throws
            // leaves it set.
            current.ResetLockingChange();

            return SummaryResult.Success;
        }

        /// <inheritdoc cref="ISummaryService.DeleteSummary"/>
        public void DeleteSummary(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            LogService.LogMethodInvocation(GetType(), nameof(DeleteSummary), userId, month, year);

            var summary = SummaryStorage.LoadSummary(connection, userId, month, year);
            // Missing or locked summaries are skipped with a warning rather than an exception.
            if (summary == null)
            {
                LogService.LogWarning(GetType(), "Tried to delete a non-existing summary, UserId: ", userId, " Date ", month, year);
                return;
            }

            if (summary.Locked)
            {
                LogService.LogWarning(GetType(), "Tried to delete a locked summary, UserId: ", userId, " Date ", month, year);
                return;
            }

            using (var objectMapper = CreateMapper(connection))
            {
                using (var transaction = new Transaction(objectMapper))
                {
                    // The summary's documents and custom fields are deleted before the summary
                    // itself. Commit is reached only if all three deletes return.
                    DocumentService.DeleteDocuments(connection, SourceData.Summary, new[] { summary.Id });
                    CustomFieldService.DeleteCustomFields(connection, SourceData.Summary, new[] { summary.Id });
                    SummaryStorage.DeleteSummary(connection, userId, summary.Id);

                    transaction.Commit();
                }
            }
        }
    }
}
