/*
 * Declares work model access: the model valid for a user on a date, workday models for one date or
 * for a date range keyed by date, and create, load and save. CreateWorkModel takes no connection,
 * only a validity start and a default start of work.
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
        IWorkModel GetWorkModel(TellaLinConnection connection, Guid userId, DateTime date);
        Dictionary<DateTime, Workday> GetWorkDayModels(TellaLinConnection connection, Guid userId, DateTime startDate, DateTime endDate);
        Workday GetWorkDayModel(TellaLinConnection connection, Guid userId, DateTime date);
        void SaveWorkModel(TellaLinConnection connection, WorkModel workmodel);
        WorkModel LoadWorkModel(TellaLinConnection connection, Guid workModelId);
        WorkModel CreateWorkModel(DateTime validSince, TimeSpan defaultBeginOfWork);
    }
}
