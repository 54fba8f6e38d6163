/*
 * Minimal yearly summary contract holding a user, a year, leave carry-forward and expiration
 * rules, annual leave as days and as an optional amount, and the leave calculation with its
 * per-day value. IYearlySummaryDbFields extends it.
 */
using PrilaVia;
using PrilaVia.Data;
using System;
using System.ComponentModel;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Core;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Users
{
    /// <summary>
    /// Contract of YearlySummary.
    /// </summary>
    public interface IYearlySummarySave : IEntity
    {
        Guid UserId { get; set; }
        int Year { get; set; }
        LeaveCarryForward LeaveCarryForward { get; set; }
        LeaveExpiration LeaveExpiration { get; set; }
        double AnnualLeaveAsDays { get; set; }
        double? AnnualLeave { get; set; }
        LeaveCalculation LeaveCalculation { get; set; }
        double LeavePerDay { get; set; }
    }
}
