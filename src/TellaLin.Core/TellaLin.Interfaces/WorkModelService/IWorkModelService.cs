/*
 * Declares the work model service contract, which reads work models and workdays for users over
 * dates, creates and copies models, and saves and updates them. It also declares a separate cache
 * contract. Only CreateWorkModel and CopyWorkModel take no connection.
 */
using System;
using System.Collections.Generic;

using TellaLin.Dao.Users;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.WorkModelService
{
    public interface IWorkModelService : ITellaLinService
    {
        List<IWorkModels> GetWorkModelsAtDate(ITellaLinConnection connection, List<Guid> userIds, DateTime date);
        /// <summary>
        /// Returns one IWorkday per date for a single user; GetWorkdays gives the same for many
        /// users, keyed by user id and date together.
        /// </summary>
        Dictionary<DateTime, IWorkday> GetWorkDayModels(ITellaLinConnection connection, Guid userId, DateTime startDate, DateTime endDate);
        IWorkday GetWorkDayModel(ITellaLinConnection connection, Guid userId, DateTime date);
        IWorkModel CreateWorkModel(DateTime validSince, TimeSpan defaultBeginOfWork);
        IWorkModel CopyWorkModel(IWorkModel model);
        List<IWorkModels> LoadUserWorkModels(ITellaLinConnection connection, List<Guid> users);
        /// <summary>
        /// recalculateSummary is true when omitted, so a caller that doesn't want it must pass
        /// false explicitly.
        /// </summary>
        List<IWorkModel> SaveUserWorkModels(ITellaLinConnection connection, Guid userId, List<IWorkModel> workmodels, bool recalculateSummary = true);
        Dictionary<Tuple<Guid, DateTime>, IWorkday> GetWorkdays(ITellaLinConnection connection, List<Guid> users, DateTime startDate, DateTime endDate);
        void DeleteOutdatedWorkmodels(ITellaLinConnection connection, Guid userId, DateTime deleteUntil);
        void AddEmptyWorkmodel(ITellaLinConnection connection, TellaLin.Dao.Users.IUserLogonView user, DateTime dateOfLeaving);
        void UpdateWorkModels(ITellaLinConnection connection, List<IWorkModel> models);
    }

    /// <summary>
    /// Cache removal either for a whole connection or for one user on it.
    /// </summary>
    public interface IWorkModelServiceCache
    {
        void RemoveConnectionFromCache(ITellaLinConnection connection);
        void RemoveUserFromCache(ITellaLinConnection connection, Guid userId);
    }
}
