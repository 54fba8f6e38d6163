/*
 * Builds a LeadingUserDto by hand from a core user, the user it covers, and group details the
 * caller supplies, copying identity fields and deriving a save-as name.
 */
using System;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Users;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Dao.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using UserStub = TellaLin.Dao.Users.UserStub;

namespace TellaLin.Core.Services.UserGroupService;

public static class LeadingUserFactory
{
  public static LeadingUserDto CreateLeadingUserDto(ICoreUser coreUser, string groupName, Guid? groupId,
    GroupType groupType, LeaderType leaderType, UserRights rights, ICoreUser coveredUser)
  {
    // Both users are dereferenced, so neither may be null; the leader's Id comes from coreUser.Id
    // but CoveredUserId comes from coveredUser.UserId.
    return new LeadingUserDto
    {
      LogonName = coreUser.LogonName,
      UserName = coreUser.UserName,
      Email = coreUser.Email,
      Id = coreUser.Id,
      Rights = rights,
      GroupName = groupName,
      GroupId = groupId,
      GroupType = groupType,
      LeaderType = leaderType,
      SaveAsName = UserStub.GetSaveAsName(coreUser.UserName, coreUser.LogonName),
      CoveredUserId = coveredUser.UserId,
      CoveredLogonName = coveredUser.LogonName,
      CoveredUserName = coveredUser.UserName,
      CoveredEmail = coveredUser.Email
    };
  }
}
