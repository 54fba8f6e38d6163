/*
 * Upgrades a database from version 5.4 to 5.50. A pre script per database type runs, and
 * InternalUpdate then recomputes the yearly summary of every user found. It resolves the summary
 * and user services from the IoC kernel and searches for all user ids on the given connection. It
 * then recalculates each user's summary one by one. A failure for one user is logged as a warning
 * and does not stop the loop. A failure in the search itself is logged and swallowed, so the
 * update still returns normally.
 */
using System;
using TellaLin.Business.UpdateHelper;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using PrilaVia.Utils.IoC;
using Ninject;

namespace TellaLin.Business.Updates
{
    /// <summary>
    /// TellaLin 5.5.0
    /// </summary>
    internal class UpdateTo550 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            // A type whose enum name is T resolves to "update550.T.sql".
            return "update550." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // This matches 5.4, which equals the "5.40" written by UpdateTo540.
            return version == 5.4;
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
            // The services are resolved outside the try block, so a resolution failure is not
            // caught here and propagates to the caller.
            ISummaryService summaryService = IoC.Kernel.Get<ISummaryService>();
            IUserService userService = IoC.Kernel.Get<IUserService>();
            try
            {
                // UserFiltering.All is used so that the search applies no user filter; each
                // returned id is recalculated once per entry.
                var users = userService.SearchUserIds(connection, new UserSearch { UserFiltering = UserFiltering.All });
                foreach (var userId in users)
                {
                    try
                    {
                        // The recalculation uses the same connection as the update, so it works
                        // against the data the pre script has just changed.
                        summaryService.ReCalculateYearlySummary(connection, userId);
                    }
                    catch (Exception ex)
                    {
                        // Only the user id and the exception message are logged here, not the
                        // stack trace, and the loop then moves on to the next user.
                        LogService.LogWarning(typeof(UpdateTo550), string.Format("Recalculation of yearly summary for user id [{0}] failed with exception : {1}", userId, ex.Message));
                        continue;
                    }
                }
            }
            catch (Exception ex)
            {
                // This catches failures in the search or the enumeration, logs the full exception,
                // and lets InternalUpdate return without rethrowing.
                LogService.LogException(typeof(UpdateTo550), ex);
            }
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            // The version is written before BeginLogicalTransaction is called.
            SetVersion(connection, "5.50");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
