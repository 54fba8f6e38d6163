/*
 * Read-only contract for a user group: its id, name, GroupType, and the group leader's name and
 * id.
 */
using System;
using TellaLin.Enums.Groups;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    public interface IReportUserGroup
    {
        string GroupLeader { get; }
        Guid GroupLeaderId { get; }
        string GroupName { get; }
        GroupType GroupType { get; }
        Guid Id { get; }
    }
}
