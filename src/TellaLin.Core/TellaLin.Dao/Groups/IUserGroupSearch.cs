using System;
using System.Collections.Generic;
using TellaLin.Dao.Core;
using TellaLin.Enums.Groups;

namespace TellaLin.Dao.Groups
{
  public interface IUserGroupSearch : IPagingContext
  {
    string GroupName { get; set; }
    /// <summary>
    /// GroupType.None: any type
    /// </summary>
    GroupType GroupType { get; set; }
    List<GroupType> GroupTypes { get; set; }
    List<Guid> GroupIds { get; set; }
    Guid GroupLeaderId { get; set; }
    Guid AssistantId { get; set; }
    /// <summary>
    /// Only groups with one of these users as member
    /// </summary>
    List<IUserGroupMember> GroupMembers { get; set; }
    bool EnrichWithMembers { get; set; }
  }
}
