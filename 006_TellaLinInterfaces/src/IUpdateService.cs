/*
 * Declares the update: a version check, the update run itself, a step count and an event that
 * carries progress messages.
 */
using System;
using TellaLin.Dao;
using TellaLin.Dao.Repository;
using TellaLin.UIDataModel;
using TellaLin.Interfaces.Core;
using PrilaVia;

namespace TellaLin.Interfaces
{
    #region IUpdateService Members
    /// <summary>
    /// The resource parameter is typed as System.Enum, so any enum value fits, and args may be
    /// empty.
    /// </summary>
    public delegate void UpdateInformDelegate(object caller, Enum resource, int step, params string[] args);

    public interface IUpdateService : ITellaLinService
    {
        event UpdateInformDelegate OnInformation;
        bool CheckUpdateVersion(TellaLinConnection connection);
        void DoUpdate(TellaLinConnection connection);

        int UpdateSteps { get; }
    }
    #endregion
}
