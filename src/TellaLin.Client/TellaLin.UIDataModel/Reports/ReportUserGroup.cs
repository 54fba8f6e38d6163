/*
 * Wraps an IReportUserGroup as a ReportEntity so report code can use it. Every member forwards to
 * the wrapped group, and nothing is copied. GroupName, GroupType and GroupLeader carry
 * UIDescription metadata, with GroupName and GroupLeader marked IsDefault.
 */
using System;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Enums.Core;
using TellaLin.Enums.Groups;
using TellaLin.UIDataModel.Resources;

namespace TellaLin.UIDataModel.Reports
{
    [Serializable]
    public class ReportUserGroup :  ReportEntity, IReportUserGroup
    {
        /// <summary>
        /// Set once in the constructor and never checked for null. A null argument makes every
        /// member throw NullReferenceException when read.
        /// </summary>
        readonly IReportUserGroup group;

        public ReportUserGroup(IReportUserGroup userGroup)
        {
            this.group = userGroup;
        }

        public override Guid Id => this.group.Id;

        [UIDescription(
            typeof(ReportUserGroupRes),
            "GroupName",
            "userGroups@access",
            IsDefault = true,
            Group = "BasicData")]
        public string GroupName => this.group.GroupName;

        [UIDescription(
            typeof(ReportUserGroupRes),
            "GroupType",
            "userGroups@access",
            Group = "BasicData")]
        public GroupType GroupType => this.group.GroupType;

        [UIDescription(
            typeof(ReportUserGroupRes),
            "GroupLeader",
            "userGroups@access",
            IsDefault = true,
            Group = "BasicData")]
        public string GroupLeader => this.group.GroupLeader;

        /// <summary>
        /// This is the only forwarded member without UIDescription metadata.
        /// </summary>
        public Guid GroupLeaderId => this.group.GroupLeaderId;
    }
}
