/*
 * Works out which months' overtime a payout of overtime hours was taken from, oldest first. The
 * constructor keeps the summaries up to the reference date as private copies. It may add a leading
 * entry for overtime carried in from before. CalculateTakenOvertime then walks the payouts in list
 * order. Each payout is first added back onto the running totals, then consumed from the earliest
 * months, so later payouts only see what earlier ones left. Only the distribution computed in the
 * last pass is exposed through MonthlyTakenOvertime, and only after CalculateTakenOvertime has
 * run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TellaLin.Business.Client.Resources;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.UIDataModel.Entities;

namespace TellaLin.Business.Client
{
    public class TakenOvertimeCalculationService
    {
        private List<MonthlySummaryDto> Summaries { get; }
        private double PaidOvertimeAtReferenceDate { get; }
        private DateTime ReferenceDate { get; }

        public TakenOvertimeCalculationService(IEnumerable<MonthlySummaryDto> summaries, DateTime referenceDate,
                                               double paidOvertimeAtReferenceDate)
        {
            summaries = summaries ?? new List<MonthlySummaryDto>();

            // New DTOs are built here so that the later in-place changes to TotalOvertime and
            // PaidOvertime never reach the caller's objects.
            Summaries = summaries.Where(s => s.Date <= referenceDate).Select(s => new MonthlySummaryDto
            {
                Date = s.Date,
                PreviousOvertime = s.PreviousOvertime,
                Overtime = s.Overtime,
                TotalOvertime = s.TotalOvertime,
                PaidOvertime = s.PaidOvertime
            }).ToList();

            // If the employee has a previous overtime (Ex. from the Excel import), this fake monthly summary will contain it.
            if (Summaries.Any())
            {
                var prevOvertime = Summaries[0].PreviousOvertime;
                if (prevOvertime > 0)
                {
                    // DateTime.MinValue marks this entry; FitPayoutOvertimeInSummaries later
                    // labels it with SummaryResource.PriorTellaLin instead of a month.
                    Summaries.Insert(0, new MonthlySummaryDto { Date = DateTime.MinValue, TotalOvertime = Summaries[0].PreviousOvertime, Overtime = Summaries[0].PreviousOvertime });
                }
            }


            ReferenceDate = referenceDate;
            PaidOvertimeAtReferenceDate = paidOvertimeAtReferenceDate;
            MonthlyTakenOvertime = new List<MonthTakenOvertime>();
        }

        public void CalculateTakenOvertime()
        {
            int idx;
            var monthlyTakenOvertime = new List<MonthTakenOvertime>();
            // The loop ends because each pass sets PaidOvertime of the found entry to 0, and it
            // stops early at the reference month. Only the list from the last pass survives.
            while ((idx = Summaries.FindIndex(s => s.PaidOvertime > 0 || s.Date == ReferenceDate)) >= 0)
            {
                var totalPaidOvertime = AddPayoutOvertimeToTotal(idx);
                var isReferenceIdx = Summaries[idx].Date == ReferenceDate;

                // For the reference month the stored payout is replaced by the amount passed to
                // the constructor.
                if (isReferenceIdx)
                    totalPaidOvertime = PaidOvertimeAtReferenceDate;

                monthlyTakenOvertime = FitPayoutOvertimeInSummaries(totalPaidOvertime);

                if (isReferenceIdx)
                    break;
            }

            MonthlyTakenOvertime = monthlyTakenOvertime;
        }

        private List<MonthTakenOvertime> FitPayoutOvertimeInSummaries(double payoutOvertime)
        {
            double payedFromOvertime = 0;
            var monthTakenOvertimes = new List<MonthTakenOvertime>();
            for (int i = 0; i < Summaries.Count; i++)
            {
                // TotalOvertime is cumulative, so the amount taken is capped by both the month's
                // running total and what is still owed. For example, with totals 5, 8, 12 and a
                // payout of 10, the takes are 5, then 3, then 2.
                var toTake = Math.Max(0, Math.Min(Summaries[i].TotalOvertime ?? 0, payoutOvertime - payedFromOvertime));
                payedFromOvertime += toTake;
                // Subtracting from this month and every later one keeps the running totals
                // consistent; in the example the totals become 0, 0, 2.
                for (int j = i; j < Summaries.Count && toTake > 0; j++)
                {
                    var monthlySummaryDto = Summaries[j];
                    monthlySummaryDto.TotalOvertime = monthlySummaryDto.TotalOvertime - toTake;
                }

                if (toTake > 0)
                {
                    monthTakenOvertimes.Add(new MonthTakenOvertime(Summaries[i].Date == DateTime.MinValue? SummaryResource.PriorTellaLin: Summaries[i].Date.ToString("MM/yyyy", CultureInfo.InvariantCulture), toTake));
                }
            }

            // Whatever the worked months could not cover is reported under
            // SummaryResource.NotYetWorked; a payout of 15 against totals 5, 8, 12 leaves 3 here.
            var toTakeFromFuture = payoutOvertime - payedFromOvertime;
            if (toTakeFromFuture > 0)
            {
                monthTakenOvertimes.Add(new MonthTakenOvertime(SummaryResource.NotYetWorked, toTakeFromFuture));
            }

            return monthTakenOvertimes;
        }

        private double AddPayoutOvertimeToTotal(int idx)
        {
            var payoutHours = Summaries[idx].PaidOvertime;
            // Setting this to 0 is what stops CalculateTakenOvertime from finding the same entry
            // again.
            Summaries[idx].PaidOvertime = 0;

            //Fix future months
            for (int i = idx; i < Summaries.Count && payoutHours > 0; i++)
            {
                var monthlySummaryDto = Summaries[i];
                monthlySummaryDto.TotalOvertime = monthlySummaryDto.TotalOvertime + payoutHours;
            }

            return payoutHours;
        }

        public List<MonthTakenOvertime> MonthlyTakenOvertime { get; private set; }
    }
}
