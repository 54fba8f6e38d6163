namespace TellaLin.Dao.Users
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading;
  using PrilaVia.Data;
  using PrilaVia.Data.Queries;
  using TellaLin.Dao.Core;
  using TellaLin.Dao.Groups;
  using TellaLin.Dao.OrderConditions;
  using TellaLin.Dao.Security;
  using TellaLin.Dao.SearchCriterias;
  using TellaLin.Dao.TimeEntries;
  using TellaLin.Enums.Groups;
  using TellaLin.Enums.Users;
  using TellaLin.Module.Infrastructure.DatabaseProvider;

  [Serializable]
  public class UserSearch : PagingContext, IUserSearch
  {
    #region Fields

    private Guid projectId;

    private bool distinct;

    private Guid[] filteredProjectIds;
    #endregion

    public UserSearch()
    {
      this.OrderBy = new OrderByUser();
      this.UserFiltering = UserFiltering.Unfiltered;
      this.UserAccountType = default(UserAccountType);
      this.IsUserDeleted = false;
    }

    [Ignore]
    public override ICondition Condition
    {
      // Rebuilt on every read from the current property values, so the condition always reflects
      // the latest criteria. When a Scope is set, the filters are appended to the Scope's own
      // condition object.
      get
      {
        // search scope
        ICondition where = Scope == null ? new ConditionList() : Scope.Condition;

        if (UserAccountType != UserAccountType.NotSet)
        {  // user type
          where.Add(new AndCondition(typeof(User), "UserAccountType", UserAccountType));
        }

        if (!TypeHelper.IsEmpty(LogonName))
        { // match logon
          where.Add(new AndCondition(typeof(User), "LogonName", QueryOperator.Like, LogonName));
        }

        if (!TypeHelper.IsEmpty(UserCode))
        { // match user code
          where.Add(new AndCondition(typeof(User), "UserCode", QueryOperator.Equal, UserCode));
        }

        // Wraps the term in % on both sides unless already present, so "ann" becomes "%ann%" and
        // matches anywhere in the logon or user name.
        if (!string.IsNullOrWhiteSpace(GenericSearch))
        { // match user name or logon
          var searchTerm = GenericSearch;

          if (!searchTerm.StartsWith("%"))
          {
            searchTerm = "%" + searchTerm;
          }

          if (!searchTerm.EndsWith("%"))
          {
            searchTerm += "%";
          }

          where.Add(
            new Parenthesize(new OrCondition(typeof(User), "LogonName", QueryOperator.Like, searchTerm), new OrCondition(typeof(User), "UserName", QueryOperator.Like, searchTerm)));
        }

        // always exclude users with the TellaLinAppUser rights state
        where.Add(new AndCondition(typeof(User), "Rights", QueryOperator.NotEqual, UserRights.TellaLinAppUser));

        // An explicit Rights value takes precedence, and IsUserDeleted is then ignored. With
        // neither set, every rights state except TellaLinAppUser is returned.
        if (Rights.HasValue)
        { // rights
          where.Add(new AndCondition(typeof(User), "Rights", QueryOperator.Equal, this.Rights));
        }
        else if (IsUserDeleted.HasValue)
        {
          where.Add(IsUserDeleted.Value ? new AndCondition(typeof(User), "Rights", QueryOperator.Equal, UserRights.Deleted) : new AndCondition(typeof(User), "Rights", QueryOperator.NotEqual, UserRights.Deleted));
        }

        // join with User.Id == TimeEntry.UserId
        if (!TypeHelper.IsEmpty(ProjectId))
        {
          where.Add(new Join(typeof(User), "Id", typeof(TimeEntry), "UserId"));
          where.Add(new AndCondition(typeof(TimeEntry), "ProjectId", ProjectId));
        }
        else if (this.FilteredProjectIds != null && this.FilteredProjectIds.Any())
        {
          where.Add(new Join(typeof(User), "Id", typeof(TimeEntry), "UserId"));
          where.Add(new InCondition(typeof(TimeEntry), "ProjectId", this.FilteredProjectIds));
        }


        // user has to be member of a certain group
        if (this.IsInGroupIds != null && this.IsInGroupIds.Any())
        {
          // The group ids are written into the subselect rather than passed as bind parameters.
          var inMemberCondition = new InCondition(typeof(UserGroupMember), "UserGroupId", this.IsInGroupIds) { UseBindParameter = false };
          // User.Id in subselect works
          where.Add(new InCondition(typeof(User), "Id", new SubSelect(typeof(UserGroupMember), "UserId", inMemberCondition)));
        }

        // user must NOT bei member of a certain group
        if (this.IsNotInGroupIds != null && this.IsNotInGroupIds.Any())
        {
          var notInCondition = new InCondition(typeof(UserGroupMember), "UserGroupId", this.IsNotInGroupIds) { UseBindParameter = false };
          // User.Id in subselect works
          where.Add(new NotInCondition(typeof(User), "Id", new SubSelect(typeof(UserGroupMember), "UserId", notInCondition)));
        }

        // limit user resultset to coverage exposure
        var coverageId = Guid.Empty;
        // CoverageUserId is checked second, so it wins over GroupLeaderOrAssistantId when both are
        // set.
        if (this.GroupLeaderOrAssistantId != Guid.Empty)
        {
          coverageId = GroupLeaderOrAssistantId;
        }

        if (this.CoverageUserId != Guid.Empty)
        {
          coverageId = this.CoverageUserId;
        }


        if (coverageId != Guid.Empty)
        {
          // A precomputed CoveredUserIds list replaces the group union subquery. An empty list
          // still adds an IN condition over no ids.
          if (this.CoveredUserIds == null)
          {
            var unionAll = this.GetGroupCondition(coverageId);
            where.Add(new InCondition(typeof(User), "Id", unionAll));
          }
          else
          {
            where.Add(new InCondition(typeof(User), "Id", this.CoveredUserIds));
          }
        }

        // extended filters
        if (UserId != Guid.Empty)
        {
          where.Add(new AndCondition(typeof(User), "Id", UserId));
        }
        else
        {
          switch (UserFiltering)
          {
            case UserFiltering.Unfiltered:
              break;

            case UserFiltering.LogonUser:
              // Uses the identity's UserId first, then the principal's LogonUserId. If neither is
              // available, it filters on Guid.Empty.
              var identity = Thread.CurrentPrincipal.Identity as TellaLinIdentity;
              var principal = Thread.CurrentPrincipal as TellaLinPrincipal;

              where.Add(new AndCondition(typeof(User), "Id", identity?.UserId ?? principal?.LogonUserId ?? Guid.Empty));

              break;

            case UserFiltering.SubstituteOtherUsers:
              // A custom FilterUserCondition takes precedence over FilteredUserIds. When both are
              // null or empty, nothing is added and every user remains.
              if (FilterUserCondition != null)
              {
                where.Add(FilterUserCondition);
              }
              else
              {
                if (this.FilteredUserIds != null && this.FilteredUserIds.Any())
                {
                  where.Add(new InCondition(typeof(User), "Id", FilteredUserIds));
                }
              }

              break;

            case UserFiltering.OnlyActiveUsers:
              where.Add(new AndCondition(typeof(User), "Rights", QueryOperator.GreaterOrEqual, UserRights.View));
              if (this.FilteredUserIds != null && this.FilteredUserIds.Any())
              {
                where.Add(new InCondition(typeof(User), "Id", FilteredUserIds));
              }

              break;

            default:
              // Any UserFiltering value not handled above makes reading Condition throw.
              throw new ArgumentOutOfRangeException();
          }
        }

        return where;
      }
    }

    /// <summary>
    /// Gets the group condition.
    /// </summary>
    /// <param name="coverageId">The coverage Id.</param>
    /// <returns>Union all query.</returns>
    public UnionAll GetGroupCondition(Guid coverageId)
    {
      // Select Group ID if relevant ID is Administrator of Group
      var groupMemberSub = new InCondition(typeof(UserGroupMember), "UserGroupId", new SubSelect(typeof(UserGroupMember), "UserGroupId", new ConditionList(new AndCondition(typeof(UserGroupMember), "MemberType", GroupMemberType.Administrator), new AndCondition(typeof(UserGroupMember), "UserId", coverageId))));

      // Select UserID of Members
      var subselectUserId = new ConditionList(new Join(typeof(UserGroup), "Id", typeof(UserGroupMember), "UserGroupId"), new AndCondition(typeof(UserGroup), "GroupLeaderId", coverageId));

      // Check for exposed Users or Administrator ID (User.Id?)
      var userSelect = new AndCondition(typeof(User), "Id", coverageId);

      // Union All
      var unionAll = new UnionAll(new SubSelect(typeof(UserGroupMember), "UserId", subselectUserId), new SubSelect(typeof(UserGroupMember), "UserId", groupMemberSub), new SubSelect(typeof(User), "Id", userSelect));
      return unionAll;
    }

    #region Properties

    /// <summary>
    /// Gets or sets Rights.
    /// </summary>
    public UserRights? Rights { get; set; }

    /// <summary>
    /// Gets or sets the LogonName.
    /// </summary>
    public string LogonName { get; set; }

    /// <summary>
    /// Gets or sets the GenericSearch.
    /// </summary>
    public string GenericSearch { get; set; }

    /// <summary>
    /// Gets or sets the ProjectId.
    /// </summary>
    public Guid ProjectId
    {
      get
      {
        return this.projectId;
      }

      set
      {
        this.projectId = value;
        // Distinct is recomputed from both project filters, so it stays correct whichever of the
        // two is set last.
        this.distinct = !TypeHelper.IsEmpty(this.projectId) || (this.FilteredProjectIds != null && this.FilteredProjectIds.Any());
      }
    }

    /// <summary>
    /// Gets or sets the FilteredProjectIds.
    /// </summary>
    public Guid[] FilteredProjectIds
    {
      get
      {
        return this.filteredProjectIds;
      }

      set
      {
        this.filteredProjectIds = value;
        // Checks the same rule as the ProjectId setter.
        this.distinct = !TypeHelper.IsEmpty(this.ProjectId) || (this.FilteredProjectIds != null && this.FilteredProjectIds.Any());
      }
    }

    /// <summary>
    /// Gets or sets the UserId.
    /// </summary>
    public Guid UserId { get; set; }

    /// <summary>
    /// Gets or sets the UserAccountType.
    /// </summary>
    public UserAccountType UserAccountType { get; set; }

    /// <summary>
    /// Gets or sets the UserFiltering.
    /// </summary>
    public UserFiltering UserFiltering { get; set; }

    /// <summary>
    /// Gets or sets the FilteredUserIds.
    /// </summary>
    public Guid[] FilteredUserIds { get; set; }

    /// <summary>
    /// Gets or sets the IsNotInGroupIds.
    /// </summary>
    public Guid[] IsNotInGroupIds { get; set; }

    /// <summary>
    /// Gets or sets the IsInGroupIds.
    /// </summary>
    public Guid[] IsInGroupIds { get; set; }

    /// <summary>
    /// Gets or sets the GroupLeaderOrAssistantId.
    /// </summary>
    public Guid GroupLeaderOrAssistantId { get; set; }

    /// <summary>
    /// Gets or sets the CoverageUserId.
    /// </summary>
    public Guid CoverageUserId { get; set; }

    /// <summary>
    /// Sets the coverage user identifier.
    /// </summary>
    /// <param name="userId">The user identifier.</param>
    public void SetCoverageUserId(Guid userId)
    {
      // in coverage mode deactivate group leader/asisstant property
      this.GroupLeaderOrAssistantId = Guid.Empty;
      // check if the user has coverage rights for all userprofiles
      this.CoverageUserId = Thread.CurrentPrincipal.IsInRole("userProfiles@seeall") ? Guid.Empty : userId;
    }

    /// <summary>
    /// Gets or sets a value indicating whether only deleted or only not deleted users are searched.
    /// </summary>
    public bool? IsUserDeleted { get; set; }

    /// <summary>
    /// Gets or sets the UserCode.
    /// </summary>
    public string UserCode { get; set; }

    /// <summary>
    /// Gets a value indicating whether distinct.
    /// </summary>
    public bool Distinct
    {
      get { return this.distinct; }
    }

    /// <summary>
    /// Gets or sets the CoveredUserIds.
    /// </summary>
    public List<Guid> CoveredUserIds { get; set; }

    /// <summary>
    /// Gets or sets the FilterUserCondition.
    /// </summary>
    public ICondition FilterUserCondition { get; set; }
    #endregion

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>The <see cref="IValueObject" />.</returns>
    public override IValueObject CreateNewObject()
    {
      // don't copy criteria
      return new UserSearch();
    }
  }
}
