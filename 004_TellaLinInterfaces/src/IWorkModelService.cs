/*
 * Declares the service contract for reading and saving users' work models and the per-day workdays
 * derived from them. Data calls take an open connection and a user id. CreateWorkModel and
 * CopyWorkModel take no connection, so a model can be built or duplicated in memory and then
 * passed to a save call.
 */
using System;
using System.Collections.Generic;

using TellaLin.Dao;
using TellaLin.Dao.Users;
using TellaLin.Interfaces.Core;

namespace TellaLin.Interfaces
{
    public interface IWorkModelService : ITellaLinService
    {
        IWorkModels GetWorkModel(ITellaLinConnection connection, Guid userId, DateTime date);

        Dictionary<DateTime, IWorkday> GetWorkDayModels(ITellaLinConnection connection, Guid userId, DateTime startDate, DateTime endDate);

        IWorkday GetWorkDayModel(ITellaLinConnection connection, Guid userId, DateTime date);

        List<IWorkModel> SaveWorkModels(ITellaLinConnection connection, Guid userId, IEnumerable<IWorkModel> workmodel);

        IWorkModel CreateWorkModel(DateTime validSince, TimeSpan defaultBeginOfWork);

        IWorkModel CopyWorkModel(IWorkModel model);

        List<IWorkModels> LoadUserWorkModels(ITellaLinConnection connection, Guid userId);

        List<IWorkModel> SaveUserWorkModels(ITellaLinConnection connection, Guid userId, List<IWorkModel> workmodels);

        /// <summary>
        /// Keys pair a user id with a date, so the workdays of several users fit in one dictionary.
        /// </summary>
        Dictionary<Tuple<Guid, DateTime>, IWorkday> GetWorkdays(ITellaLinConnection connection, List<Guid> users, DateTime startDate, DateTime endDate);

        void DeleteOutdatedWorkmodels(ITellaLinConnection connection, Guid userId, DateTime deleteUntil);
    }
}
