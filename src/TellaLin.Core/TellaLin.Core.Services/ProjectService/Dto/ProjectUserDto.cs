/*
 * A user profile extended with its membership in one project; GetProjectUsers builds one per
 * stored project-user link, and only when both the user and the project of that link can be
 * loaded.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Dao.Enums;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ProjectService.Dto
{
    [Serializable]
    [DataContract]
    public class ProjectUserDto : TellaLin.Core.Services.AuthenticationService.Dto.UserProfileDto
    {
        [DataMember]
        public ProjectMemberType MemberType { get; set; }

        [DataMember]
        public PoolType PoolType { get; set; }

        [DataMember]
        public Guid ProjectId { get; set; }

        [DataMember]
        public string ProjectName { get; set; }

        [DataMember]
        public double ScheduledWork { get; set; }

        [DataMember]
        public UserRights UserRights { get; set; }
    }
}
