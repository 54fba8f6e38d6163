/*
 * Declares the update service contract, which adds a version check and an update run over a
 * connection, and a delegate for reporting update steps.
 */
using System;

using TellaLin.Dao;
using TellaLin.Interfaces.Core;
using TellaLin.Module.Infrastructure.UpdateService;

namespace TellaLin.Interfaces.UpdateService
{
    public delegate void UpdateInformDelegate(object caller, string version, Enum resource, int step, params string[] args);

    public interface IUpdateService : ITellaLinService, Module.Infrastructure.UpdateService.IUpdateService
    {
        bool CheckUpdateVersion(ITellaLinConnection connection);

        void DoUpdate(ITellaLinConnection connection);
    }
}
