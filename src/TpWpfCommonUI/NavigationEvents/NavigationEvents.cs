using System;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Wpf.Common.UI.Events;

namespace TellaLin.Wpf.Common.UI.NavigationEvents
{
    /// <summary>Opens the page telling the user that no licence is left for him.</summary>
    public class NavigateToNoLicenseLeft
    {
    }

    /// <summary>Opens the page changing the password; <see cref="NavigateToEnterPassword"/> runs once it is changed.</summary>
    public class NavigateToChangePassword
    {
        public NavigateToChangePassword(TpAuthentication authentication, Action navigateToEnterPassword)
        {
            Authentication = authentication;
            NavigateToEnterPassword = navigateToEnterPassword;
        }

        public TpAuthentication Authentication { get; private set; }

        public Action NavigateToEnterPassword { get; private set; }
    }

    /// <summary>Opens the dialog creating a user profile; the handler sets <see cref="DialogResult"/>.</summary>
    public class NavigateToCreateUserProfile
    {
        public NavigateToCreateUserProfile(TpAuthentication authentication)
        {
            Authentication = authentication;
        }

        public TpAuthentication Authentication { get; private set; }

        public bool? DialogResult { get; set; }
    }

    /// <summary>
    /// Opens the logon page; <paramref name="result"/> gets true once the user is signed in, false
    /// when signing in failed and null when it was cancelled.
    /// </summary>
    public class NavigateToStartupUserProfile : EnterPasswordEvent
    {
        public NavigateToStartupUserProfile(TpAuthentication authentication, bool rememberUser, Action<bool?> result)
            : base(authentication, rememberUser, (auth, loggedOn) => result(loggedOn))
        {
        }

        public string LogonName => Authentication?.TpUser;
    }

    /// <summary>Opens the page that brings the database up to date, signed in with the given authentication.</summary>
    public class NavigateToMigrateDatabaseEvent
    {
        public NavigateToMigrateDatabaseEvent(TpAuthentication authentication, bool rememberUser, Action<bool?> result)
        {
            Authentication = authentication;
            RememberUser = rememberUser;
            Result = result;
        }

        public TpAuthentication Authentication { get; private set; }

        public bool RememberUser { get; private set; }

        public Action<bool?> Result { get; private set; }
    }

    /// <summary>Asks to create a new database; the handler sets <see cref="Result"/> to true once it exists.</summary>
    public class NavigateToCreateDatabase
    {
        public bool Result { get; set; }
    }

    /// <summary>Asks to connect to another database; the handler sets <see cref="Result"/> to true once connected.</summary>
    public class NavigateToOpenDatabase
    {
        public bool Result { get; set; }
    }
}
