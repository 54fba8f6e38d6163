/*
 * Maps a user group to the TP_USERGROUP table and exposes it both as an organization unit and
 * through IUserGroup. Member rows link back through their own UserGroupId. The leader points at a
 * User, and the optional parent points at another UserGroup, so groups can nest. Name is only an
 * alias for GroupName, so reading or writing it touches the single stored name column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Utils;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Organizations;
using TellaLin.Enums.Groups;

namespace TellaLin.Dao.Groups
{
    [Serializable]
    [Table("TP_USERGROUP")]
    public class UserGroup : OrganizationUnit, IUserGroup
    {
        #region Constants

        /// <summary>
        /// GroupName and GroupType both carry this number, so together they form one unique set.
        /// </summary>
        private const int UNIQUE_SET = 111;

        #endregion Constants

        #region IUserGroup

        [PropertyName("NAME")]
        [PropertyLength(255)]
        [Unique(UNIQUE_SET)]
        public string GroupName { get; set; }

        [Required]
        [PropertyName("GROUPTYPE")]
        [Unique(UNIQUE_SET)]
        public GroupType GroupType { get; set; }

        [Required]
        [PropertyName("LEADER")]
        [ForeignKey(typeof(User), "Id")]
        public Guid GroupLeaderId { get; set; }

        [OneToMany(typeof(UserGroupMember), "UserGroupId")]
        public List<UserGroupMember> GroupMembers { get; set; }

        /// <summary>
        /// Each get builds a new list, so adding to it leaves GroupMembers unchanged. A null list
        /// stays null in both directions.
        /// </summary>
        List<IUserGroupMember> IUserGroup.GroupMembers
        {
            get
            {
                var groupMembers = GroupMembers;
                return groupMembers == null ? null : groupMembers.Cast<IUserGroupMember>().ToList();
            }
            set
            {
                GroupMembers = value != null
                                ? ObjectHelper.CloneCollection<UserGroupMember, IUserGroupMember>(value)
                                : null;
            }
        }

        [PropertyName("OWNS_TAX_DATA")]
        public bool HasOwnTaxData { get; set; }

        /// <summary>
        /// Nullable, so a group may have no parent.
        /// </summary>
        [PropertyName("PARENT_GROUP")]
        [ForeignKey( typeof( UserGroup ), "Id" )]
        public Guid? ParentUserGroupId { get; set; }

        #endregion IUserGroup

        #region IOrganizationUnit

        [Ignore]
        public override string Name
        {
            get { return GroupName; }
            set { GroupName = value; }
        }

        #endregion IOrganizationUnit

        /// <summary>
        /// Gives the data layer a fresh, empty instance to fill.
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            return new UserGroup();
        }
    }

}
