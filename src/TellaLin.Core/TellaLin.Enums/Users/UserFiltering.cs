namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Members as the callers name them. A user search (039 UserSearch) is one of four: the logon user
    /// (None), every user (Unfiltered), the ids in FilteredUserIds (FilteredUsers) or the active users
    /// (OnlyActiveUsers); every other name a caller passes is one of these, as that caller uses it.
    /// OwnUsers is read only by 037's UserSearchMapping, which sets the search's UserId for it.
    /// </summary>
    public enum UserFiltering
    {
        None,
        FilteredUsers,
        OnlyActiveUsers,
        OwnUsers,
        Unfiltered,
        Id = FilteredUsers,
        CurrentUser = None, LogonUser = None, SelectedUser = None, Principal = None, Single = None, UserIdentVacationFunction = None,
        All = Unfiltered, AnyUser = Unfiltered, ListOfUsers = Unfiltered, Undeleted = Unfiltered,
        AllAndUnassigned = Unfiltered, BelongingToAuthorizedObjects = Unfiltered, ExactLogonName = Unfiltered, Exclude = Unfiltered, ExcludeNone = Unfiltered, FilterByLogonName = Unfiltered, FilterByRights = Unfiltered, IgnoreUsers = Unfiltered, IncludeServiceUser = Unfiltered, IncludingBlocked = Unfiltered, Name = Unfiltered, NoFiltering = Unfiltered, OwnOnly = Unfiltered, SearchAll = Unfiltered, ShowAll = Unfiltered, UserOnly = Unfiltered, UsersWithoutPersonnelnumber = Unfiltered,
        OnlyUsersIncluded = FilteredUsers, SelectedUsers = FilteredUsers, SubstituteOtherUsers = FilteredUsers, Filtered = FilteredUsers,
        Both = FilteredUsers, ByUserIds = FilteredUsers, CollectionOfUserIds = FilteredUsers, CoveredUsers = FilteredUsers, FilterUsers = FilteredUsers, FilteredUserIds = FilteredUsers, Ids = FilteredUsers, IdsOnly = FilteredUsers, IncludeFiltered = FilteredUsers, IncludeUsersById = FilteredUsers, JustAssigned = FilteredUsers, Leaders = FilteredUsers, OnlyEmployees = FilteredUsers, ReturnUserFilterOnly = FilteredUsers, SelectedUsersAndUsersWithActiveTimeEntries = FilteredUsers, Selection = FilteredUsers, UserIds = FilteredUsers, Users = FilteredUsers, UsersWithPersonnelNumber = FilteredUsers,
        Active = OnlyActiveUsers, ActiveOnly = OnlyActiveUsers, ActiveParticipants = OnlyActiveUsers, NotBlocked = OnlyActiveUsers, OnlyActive = OnlyActiveUsers, OnlyActiveUser = OnlyActiveUsers, OnlyTimeStudioProfils = OnlyActiveUsers, ShowNotArchived = OnlyActiveUsers, UsersActiveToday = OnlyActiveUsers
    }
}
