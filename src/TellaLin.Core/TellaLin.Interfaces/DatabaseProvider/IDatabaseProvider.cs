/*
 * Declares the database contract. It extends both ITellaLinService and the infrastructure
 * IDatabaseProvider of the same simple name, which is why that base is written with its namespace.
 * CreateConnection is the only member that takes no connection. BeginLogicalTransaction and
 * CommitLogicalTransaction form a pair on the same connection. GetDatabaseVersion returns the
 * version as a double.
 */
using System;
using System.Collections.Generic;

using TellaLin.Dao.AuditTrail;
using TellaLin.Interfaces.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.DatabaseProvider
{
    public interface IDatabaseProvider : ITellaLinService, Module.Infrastructure.DatabaseProvider.IDatabaseProvider
    {
        void IsDatabaseAvailable(ITellaLinConnection connection);
        void IsDatabaseValid(ITellaLinConnection connection);
        double GetDatabaseVersion(ITellaLinConnection connection);
        ITellaLinConnection CreateConnection();
        void CreateDatabase(ITellaLinConnection connection);
        void BeginLogicalTransaction(ITellaLinConnection connection);
        void CommitLogicalTransaction(ITellaLinConnection connection);
        List<IIntegrityInfo> CheckDatabaseIntegrity(ITellaLinConnection connection);
        IAppVersion GetAppVersion(ITellaLinConnection connection);
    }
}
