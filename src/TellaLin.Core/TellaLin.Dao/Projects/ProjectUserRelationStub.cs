/*
 * Serializable, audited link between one project and one user. It carries per-user values for
 * permission, price per hour, maximum working time, customer and journey charging, plus a member
 * type and an optional date range.
 */
using TellaLin.Dao.Core;
using System;
using TellaLin.Enums.Projects;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Projects
{
    [Serializable]
    public class ProjectUserRelationStub : AuditEntityStub, IProjectUserRelation
    {
        public Guid ProjectId { get; set; }
        public Guid UserId { get; set; }
        /// <summary>
        /// Nullable, so null is kept apart from an explicit true or false; the date range is
        /// likewise nullable, unlike the project's own dates.
        /// </summary>
        public Boolean? IsAllowedToUseProject { get; set; }
        public Double? PricePerHour { get; set; }
        public Double? MaxWorkingTime { get; set; }
        public Guid? CustomerId { get; set; }
        public Double? ChargingJourneyTime { get; set; }
        public ProjectMemberType MemberType { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? StartDate { get; set; }
    }
}
