/*
 * For a connection string, checks table integrity as IIntegrityInfo entries and reads the current
 * AppVersion entity.
 */
using System.Collections.Generic;

namespace TellaLin.Module.Infrastructure.DatabaseProvider
{
    public interface IDatabaseProvider
    {
        IEnumerable<IIntegrityInfo> CheckDatabaseIntegrity(string connectionString);

        IAppVersion CurrentDatabaseVersion(string connectionString);
    }
}
