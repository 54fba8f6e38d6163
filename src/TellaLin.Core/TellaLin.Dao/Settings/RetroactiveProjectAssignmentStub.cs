/*
 * Serializable entity with settings for retroactive project assignment. It holds a default
 * accounting project, the number of days allowed for retroactive accounting, optional reminder
 * delays for the user and the project lead, a minimum unassigned time in minutes, and a default
 * break project flag.
 */
using TellaLin.Dao.Core;
using System;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Settings
{
    [Serializable]
    public class RetroactiveProjectAssignmentStub : EntityStub, IRetroactiveProjectAssignment
    {
        public Guid DefaultAccountingProjectId { get; set; }
        public int DaysForRetroactiveAccounting { get; set; }
        public int? RemindUserAfterDays { get; set; }
        public int? InformProjectLeadAfterDays { get; set; }
        public int MinimumUnassignedTimeInMinutes { get; set; }
        public bool IsDefaultBreakProjectAllowed { get; set; }
    }
}
