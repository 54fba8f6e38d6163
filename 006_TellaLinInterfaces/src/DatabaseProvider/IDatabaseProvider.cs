/*
 * Declares the database contract: probing a connection, creating and pre-filling a database,
 * reading its version and integrity, and grouping work in transactions. Apart from
 * CreateConnection, each member takes a TellaLinConnection that the caller supplies.
 */
using System.Collections.Generic;
using PrilaVia.Data.Repository;
using TellaLin.Dao;
using TellaLin.Interfaces.Core;

namespace TellaLin.Interfaces.DatabaseProvider
{
    public interface IDatabaseProvider : ITellaLinService
    {
        /// <summary>
        /// Like IsDatabaseValid, this check comes in two forms. This one returns the outcome and
        /// hands text back through the ref string. The void form has no result, so it can only
        /// report failure by throwing.
        /// </summary>
        bool IsDatabaseAvailable(TellaLinConnection connection, ref string errorMessage);
        void IsDatabaseAvailable(TellaLinConnection connection);

        bool IsDatabaseValid(TellaLinConnection connection, ref string errorMessage);
        void IsDatabaseValid(TellaLinConnection connection);

        /// <summary>
        /// Compared with the expected version to choose between OldDatabaseVersionException and
        /// TellaLinOutdatedException.
        /// </summary>
        double GetDatabaseVersion(TellaLinConnection connection);

        TellaLinConnection CreateConnection();

        void CreateDatabase(TellaLinConnection connection);
        void PreFillDatabase(TellaLinConnection connection);

        bool BeginTransaction(TellaLinConnection connection);
        void Flush(TellaLinConnection connection);
        void Commit(TellaLinConnection connection, bool nested);
        void BeginLogicalTransaction(TellaLinConnection connection);
        void CommitLogicalTransaction(TellaLinConnection connection);

        List<IntegrityInfo> CheckDatabaseIntegrity(TellaLinConnection connection);
        AppVersion GetAppVersion(TellaLinConnection connection, string applicationKey);
    }
}
