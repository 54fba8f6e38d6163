/*
 * Maps one user's membership in a group to the TP_USERGROUP_MEMBERS table, and derives from
 * AuditEntity. Each row stores the member type, a copy of the group's type, and whether this is
 * the user's primary group.
 */
using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Organizations;
using TellaLin.Enums.Groups;

namespace TellaLin.Dao.Groups
{
    [Serializable]
    [Table("TP_USERGROUP_MEMBERS")]
    public class UserGroupMember : AuditEntity, IUserGroupMember
    {
        #region Constants

        /// <summary>
        /// UserGroupId, GroupType and UserId all carry this number, so together they form one
        /// unique set.
        /// </summary>
        private const int UNIQUE_USER_AND_GROUP = 110;

        #endregion Constants

        #region IUserGroupMember

        [PropertyName("GROUP")]
        [Required]
        [ForeignKey(typeof(UserGroup), "Id")]
        [Unique(UNIQUE_USER_AND_GROUP)]
        public Guid UserGroupId { get; set; }

        [Required]
        [PropertyName("GROUPTYPE")]
        [Unique(UNIQUE_USER_AND_GROUP)]
        public GroupType GroupType { get; set; }

        [PropertyName("USER")]
        [Required]
        [ForeignKey(typeof(User), "Id")]
        [Unique(UNIQUE_USER_AND_GROUP)]
        public Guid UserId { get; set; }

        /// <summary>
        /// Has no column of its own; its value is filled from the User whose Id matches UserId.
        /// </summary>
        [VirtualLink(typeof(User), "UserName", "Id", "UserId")]
        public string UserName { get; set; }

        [PropertyName("MEMBERTYPE")]
        [Required]
        public GroupMemberType MemberType { get; set; }

        /// <summary>
        /// Marked Ignore, so this flag is never stored with the row.
        /// </summary>
        [Ignore]
        public bool IsDeleted { get; set; }

        [PropertyName("PRIMARY")]
        [Required]
        public bool IsPrimaryGroup { get; set; }

        #endregion IUserGroupMember

        public override IValueObject CreateNewObject()
        {
            return new UserGroupMember();
        }

        #region Audit

        /// <summary>
        /// The audit text for a membership is just the linked user name.
        /// </summary>
        public string ToAuditString()
        {
            return UserName;
        }

        #endregion Audit
    }

}
