/*
 * Serializable holder for ILeadingUser that pairs a leading and a covered IUser with an IUserGroup
 * and a LeaderType.
 */
using System;
using TellaLin.Dao.Groups;
using TellaLin.Enums.Groups;

namespace TellaLin.Dao.Users
{
    [Serializable]
    public class LeadingUserStub : ILeadingUser
    {
        public IUser LeadingUser { get; set; }
        public IUser CoveredUser { get; set; }
        public IUserGroup Group { get; set; }
        public LeaderType LeaderType { get; set; }
    }
}
