/*
 * Monthly summary contract that extends IYearlySummaryMonthMapping with the previous month's
 * overtime, an estimated workday count and an IsOvertimeCut flag.
 */
using System;
using PrilaVia.Data;
	using TellaLin.Common.DataAccess;
	using TellaLin.Enums.Users;
using System.ComponentModel;
	using TellaLin.Module.Infrastructure.DatabaseProvider;
using PrilaVia.Model.PublicHolidays;

namespace TellaLin.Dao.Users
{
    /// <summary>
    /// Contract of Summary.
    /// </summary>
    public interface ISummary : IYearlySummaryMonthMapping
    {
        double PreviousMonthOvertime { get; set; }
        double EstimatedWorkdays { get; set; }
        bool IsOvertimeCut { get; set; }
    }
}
