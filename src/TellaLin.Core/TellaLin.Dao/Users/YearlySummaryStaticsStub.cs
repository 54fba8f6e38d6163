/*
 * Stores a user's yearly leave settings for one year as plain properties with no logic; the audit
 * fields come from AuditEntityStub.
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
    [Serializable]
    public class YearlySummaryStaticsStub : AuditEntityStub, IYearlySummaryStatics
    {
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public int Year { get; set; }
        public LeaveCarryForward LeaveCarryForward { get; set; }
        public LeaveExpiration LeaveExpiration { get; set; }
        public double AnnualLeaveAsDays { get; set; }
        /// <summary>
        /// AnnualLeave is nullable, whereas AnnualLeaveAsDays always has a value.
        /// </summary>
        public double? AnnualLeave { get; set; }
        public LeaveCalculation LeaveCalculation { get; set; }
        public double LeavePerDay { get; set; }
    }
}
