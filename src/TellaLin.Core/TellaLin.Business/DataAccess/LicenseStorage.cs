namespace TellaLin.Business.DataAccess
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;
  using PrilaVia.Utils.IoC;
  using PrilaVia.Data;
  using PrilaVia.Data.Exceptions;
  using PrilaVia.Data.Queries;
  using PrilaVia.Data.Util;
  using PrilaVia.Utils;
  using PrilaVia.Utils.Logging;
  using PrilaVia.Utils.Mapping;
  using TellaLin.Business.DatabaseHelper;
  using TellaLin.Common.DataAccess;
  using TellaLin.Dao.Core;
  using TellaLin.Dao.Licensing;
  using TellaLin.Dao.Settings;
  using TellaLin.Dao.TimeEntries;
  using TellaLin.Dao.Users;
  using User = TellaLin.Dao.Users.User;
  using TellaLin.Enums.Settings;
  using TellaLin.Enums.Users;
  using TellaLin.Module.Infrastructure.DatabaseProvider;

  /// <summary>
  /// Provides the service logic for <see cref="IApplicationLicense"/> and <see cref="IUserLicense"/> objects.
  /// </summary>
  [ExcludeFromCodeCoverage]
  public class LicenseStorage : TellaLinDataAccessBase, ILicenseStorage
  {
    #region Public methods

    /// <summary>
    /// Kernel to bind the interfaces.
    /// </summary>
    public static void InitBinding()
    {
      // TryRegister returning false means this type is already registered, so the binding runs at
      // most once per registration key.
      if (!Mapper.TryRegister(typeof(LicenseStorage).FullName))
      {
        return;
      }

      IoC.Kernel.Bind<ILicenseStorage>().To<LicenseStorage>().InSingletonScope();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LicenseStorage"/> class.
    /// </summary>
    /// <param name="logService">Log service</param>
    public LicenseStorage(ITechLogService logService)
      : base(logService)
    {
    }

    /// <summary>
    /// Loads the application version(s).
    /// </summary>
    /// <param name="connection">The connection.</param>
    /// <param name="applicationKeys">The applicationkeys.</param>
    /// <returns>
    /// Application version object(s).
    /// </returns>
    public IEnumerable<IAppVersion> GetApplicationVersions(ITellaLinConnection connection, IEnumerable<string> applicationKeys)
    {
      var result = new List<IAppVersion>();
      try
      {
        using (var mapper = this.CreateMapper(connection))
        {
          // Bind parameters are turned off, so the keys are written into the SQL text itself.
          var condition = new InCondition(typeof(AppVersion), "AppKey", applicationKeys.ToList()) { UseBindParameter = false };

          // Several installs can share one AppKey; only the most recent by InstallDate is kept, so
          // the result has one version per key. For example, installs dated 1 March and 1 June for
          // the same key return the June row.
          result.AddRange(
            (from lookup in mapper.FlatSelect(typeof(AppVersion), condition).Cast<AppVersion>().ToList().ToLookup(v => v.AppKey)
             select lookup.OrderByDescending(l => l.InstallDate).First()));
        }
      }
      catch (SqlCoreException exception)
      {
        // A database error is logged as a warning and not rethrown; the caller gets whatever was
        // collected before the failure, which here is an empty list.
        IoC.TechLogService.LogWarning(this.GetType(), exception.Message);
      }

      return result;
    }

    /// <summary>
    /// Gets the user application licenses for a given user and a given set of applications.
    /// </summary>
    /// <param name="connection">Database connection.</param>
    /// <param name="userId">The user-id.</param>
    /// <param name="applicationKeys">The application keys.</param>
    /// <returns>The user application licenses.</returns>
    public IEnumerable<IUserLicense> GetUserLicenseForApplications(ITellaLinConnection connection, Guid userId, IEnumerable<string> applicationKeys)
    {
      using (var mapper = this.CreateMapper(connection))
      {
        var condition = new AndCondition(typeof(UserLicense), "UserId", userId);
        condition.Add(new InCondition(typeof(UserLicense), "AppKey", applicationKeys.ToList()));

        return mapper.FlatSelect(typeof(UserLicense), condition).Cast<UserLicense>().ToList();
      }
    }


    /// <summary>
    /// Gets the user application licenses assigned to a given application-license.
    /// </summary>
    /// <param name="connection">Database connection.</param>
    /// <param name="applicationLicenseId">The application-license id.</param>
    /// <returns>The user application licenses.</returns>
    public IEnumerable<IUserLicense> GetUserLicenseForApplications(ITellaLinConnection connection, Guid applicationLicenseId)
    {
      using (var provider = new LinqProvider(connection))
      {
        return provider.UserLicenses.Where(ul => ul.ApplicationLicenseId == applicationLicenseId).ToList();
      }
    }

    /// <summary>
    /// Tests if any of the given application-keys are licensed.
    /// </summary>
    /// <param name="connection">Database connection.</param>
    /// <param name="applicationKeys">Check application license only for these installed applications</param>
    /// <returns>True if any of the given keys are licensed.</returns>
    public bool IsApplicationLicensed(ITellaLinConnection connection, ref List<string> applicationKeys)
    {
      using (var provider = new LinqProvider(connection))
      {
        // The ref parameter cannot be captured in the lambda, so it is copied to a local first.
        var keys = applicationKeys;
        // On return, applicationKeys holds only the licensed keys and is no longer the caller's
        // input list; a key appears once for each license row that has it.
        applicationKeys = provider.ApplicationLicenses.Where(l => keys.Contains(l.AppKey)).Select(l => l.AppKey).ToList();

        return applicationKeys.Any();
      }
    }

    /// <summary>
    /// Restores a application-license by its id.
    /// </summary>
    /// <param name="connection">Database connection.</param>
    /// <param name="applicationLicenseId">The applicatione-license id.</param>
    /// <returns>The application-license found  by its id.</returns>
    public IApplicationLicense LoadApplicationLicense(ITellaLinConnection connection, Guid applicationLicenseId)
    {
      using (var mapper = this.CreateMapper(connection))
      {
        return mapper.FlatLoad(typeof(ApplicationLicense), applicationLicenseId) as IApplicationLicense;
      }
    }

    /// <summary>
    /// Gets an application license.
    /// </summary>
    /// <param name="connection">Database connection.</param>
    /// <param name="applicationKey">The application key.</param>
    /// <param name="licenseCode">The license code.</param>
    /// <returns>An application license.</returns>
    public IApplicationLicense GetApplicationLicense(ITellaLinConnection connection, string applicationKey, string licenseCode)
    {
      using (var mapper = this.CreateMapper(connection))
      {
        ConditionList conditions = new ConditionList(
          new AndCondition(typeof(ApplicationLicense), "AppKey", applicationKey),
          new AndCondition(typeof(ApplicationLicense), "LicenseCode", licenseCode));

         // FlatLoad returns a single object even when the conditions match several licenses.
         return mapper.FlatLoad(typeof(ApplicationLicense), conditions) as IApplicationLicense;
      }
    }

    /// <summary>
    /// Gets all application-licenses for a set of applications.
    /// </summary>
    /// <param name="connection">Database connection.</param>
    /// <param name="applicationKeys">The application keys.</param>
    /// <returns>An IEnumerable of application-licenses.</returns>
    public IEnumerable<IApplicationLicense> GetApplicationLicenses(ITellaLinConnection connection, IEnumerable<string> applicationKeys)
    {
      using (var mapper = this.CreateMapper(connection))
      {
        return mapper.FlatSelect(
            typeof(ApplicationLicense), 
            new InCondition(typeof(ApplicationLicense), "AppKey", applicationKeys.ToList())
          ).Cast<ApplicationLicense>().ToList();
      }
    }

    /// <summary>
    /// Saves an application license into the database.
    /// </summary>
    /// <param name="connection">Database connection.</param>
    /// <param name="applicationLicense">An application license to save.</param>
    /// <returns>The saved application license.</returns>
    public IApplicationLicense SaveApplicationLicense(ITellaLinConnection connection, IApplicationLicense applicationLicense)
    {
      var license = ObjectHelper.Clone<ApplicationLicense, IApplicationLicense>(applicationLicense);

      using (var transaction = new Transaction(this, connection))
      {
        transaction.Mapper.Save(license);
        transaction.Commit();
      }

      return license;
    }

    /// <summary>
    /// Deletes an application license.
    /// </summary>
    /// <param name="connection">Database connection.</param>
    /// <param name="applicationLicenseId">The id of the application license to delete.</param>
    public void DeleteApplicationLicense(ITellaLinConnection connection, Guid applicationLicenseId)
    {
      using (var transaction = new Transaction(this, connection))
      {
        // User licenses are removed before the application license, in one transaction, so no user
        // license is left pointing at a deleted application license.
        transaction.Mapper.Delete(typeof(UserLicense), new AndCondition(typeof(UserLicense), "ApplicationLicenseId", applicationLicenseId));
        transaction.Mapper.Delete(typeof(ApplicationLicense), new AndCondition(typeof(ApplicationLicense), "Id", applicationLicenseId));
        transaction.Commit();
      }
    }

    /// <summary>
    /// Gets the user license for a application and a user.
    /// </summary>
    /// <param name="connection">Database connection.</param>
    /// <param name="applicationKey">The application key.</param>
    /// <param name="userId">The Id of the user.</param>
    /// <returns>A user license.</returns>
    public IUserLicense GetUserLicense(ITellaLinConnection connection, string applicationKey, Guid userId)
    {
      using (var mapper = this.CreateMapper(connection))
      {
        var conditions = new ConditionList(
          new AndCondition(typeof(UserLicense), "UserId", userId),
          new AndCondition(typeof(UserLicense), "AppKey", applicationKey));

        // The result is cast to the concrete UserLicense; a null result stays null.
        return mapper.FlatLoad(typeof(UserLicense), conditions) as UserLicense;
      }
    }

    /// <summary>
    /// Saves an user license into the database.
    /// </summary>
    /// <param name="connection">Database connection.</param>
    /// <param name="userLicense">An user license to save.</param>
    /// <returns>The saved user license.</returns>
    public IUserLicense SaveUserLicense(ITellaLinConnection connection, IUserLicense userLicense)
    {
      var license = ObjectHelper.Clone<UserLicense, IUserLicense>(userLicense);

      using (var transaction = new Transaction(this, connection))
      {
        transaction.Mapper.Save(license);
        transaction.Commit();
      }

      return license;
    }

    /// <summary>
    /// Deletes user licenses.
    /// </summary>
    /// <param name="connection">Database connection.</param>
    /// <param name="applicationKeys">The application keys.</param>
    /// <param name="userIds">The user ids.</param>
    /// <param name="applicationLicenseId">Optional a single application-license.</param>
    public void DeleteUserLicenses(ITellaLinConnection connection, IEnumerable<string> applicationKeys, List<Guid> userIds, Guid? applicationLicenseId)
    {
      using (var transaction = new Transaction(this, connection))
      {
        var indexFrom = 0;
        // User ids are deleted in batches of at most 100 to keep each IN list short. For example,
        // 250 ids give batches of 100, 100 and 50. An empty list runs no delete, but the empty
        // transaction is still committed.
        while (indexFrom < userIds.Count)
        {
          var count = indexFrom + 100 > userIds.Count ? userIds.Count - indexFrom : 100;
          var splittedUserIds = userIds.GetRange(indexFrom, count);
          // Without an application-license id, every license for the given keys and users is
          // removed, whatever application license it belongs to.
          if (!applicationLicenseId.HasValue)
          {
            transaction.Mapper.Delete(typeof(UserLicense), new ConditionList(
              new InCondition(typeof(UserLicense), "AppKey", applicationKeys.ToList()),
              new InCondition(typeof(UserLicense), "UserId", splittedUserIds)));
          }
          else
          {
            transaction.Mapper.Delete(typeof(UserLicense), new ConditionList(
              new InCondition(typeof(UserLicense), "AppKey", applicationKeys.ToList()),
              new AndCondition(typeof(UserLicense), "ApplicationLicenseId", applicationLicenseId.Value),
              new InCondition(typeof(UserLicense), "UserId", splittedUserIds)));
          }

          indexFrom += count;
        }

        transaction.Commit();
      }
    }

    /// <summary>
    /// Searches user licenses.
    /// </summary>
    /// <param name="connection">Database connection.</param>
    /// <param name="applicationKeys">The application keys.</param>
    /// <param name="userSearch">The search condition.</param>
    /// <returns>An array of user licenses.</returns>
    public IEnumerable<IUserLicense> SearchUserLicenses(ITellaLinConnection connection, IEnumerable<string> applicationKeys, IUserSearch userSearch)
    {
      using (var mapper = this.CreateMapper(connection))
      {
        // The search is cloned so that the join condition set below does not change the caller's
        // object.
        var us = ObjectHelper.Clone<UserSearch, IUserSearch>(userSearch);
        var joinGroupId = Guid.Empty;

        // For more than 500 selected users a join condition is used instead of an IN query
        if (us.UserFiltering == UserFiltering.Selection && us.FilteredUserIds.Length > 500)
        {
          us.FilterUserCondition = this.CreateJoinCondition(
            connection,
            typeof(User),
            "Id",
            us.FilteredUserIds,
            out joinGroupId);
        }

        try
        {
          var condition = new ConditionList(
            new InCondition(typeof(UserLicense), "AppKey", applicationKeys.ToList()),
            new Join(typeof(UserLicense), "UserId", typeof(User)),
            us.Condition);

          // The list is built inside the try block, so the rows are read before the join group is
          // deleted in the finally block.
          return new List<IUserLicense>(new ListAdapter<IUserLicense>(mapper.FlatSelect(typeof(UserLicense), condition)));
        }
        finally
        {
          // This runs even if the select fails, so the temporary join group does not stay behind;
          // it is also called with Guid.Empty when no group was created.
          this.DeleteJoinGroup(connection, joinGroupId);
        }
      }
    }

    /// <summary>
    /// Counts the registered users on an application-license.
    /// </summary>
    /// <param name="connection">Database connection.</param>
    /// <param name="applicationKey">The application key.</param>
    /// <param name="licenseKey">The license key.</param>
    /// <returns>The number of registered users on an application-license.</returns>
    public int CountRegisteredUsersOnApplicationLicense(ITellaLinConnection connection, string applicationKey, string licenseKey)
    {
      using (var mapper = this.CreateMapper(connection))
      {
        // The count is taken through the join, so only user licenses whose application license
        // matches both the key and the code are counted.
        var condition = new ConditionList(
          new Join(typeof(UserLicense), "ApplicationLicenseId", typeof(ApplicationLicense)),
          new AndCondition(typeof(ApplicationLicense), "AppKey", applicationKey),
          new AndCondition(typeof(ApplicationLicense), "LicenseCode", licenseKey));

        return mapper.Count(typeof(UserLicense), condition);
      }
    }

    /// <summary>
    /// Gets the first date where an time-entry has been created or the min user-created column of the user table.
    /// </summary>
    /// <param name="connection">The TellaLin database connection</param>
    /// <returns>The first date of created date of the system</returns>
    public DateTime GetFirstEntryCreatedDate(ITellaLinConnection connection)
    {
      using (var linqProvider = new LinqProvider(connection))
      {
        // Min over an empty table would fail, so today's date is used instead; with no time
        // entries and no users, the result is today.
        var min1 = linqProvider.TimeEntries.Count() > 0 ? linqProvider.TimeEntries.Min(t => t.Created) : DateTime.Today;
        var min2 = linqProvider.Users.Count() > 0 ? linqProvider.Users.Min(t => t.Created) : DateTime.Today;
        // The earlier of the two dates wins. For example, a first entry on 5 May and a first user
        // on 2 May give 2 May.
        return min2 < min1 ? min2 : min1;
      }
    }

    #endregion
  }
}
