using System;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Reporting
{
    /// <summary>
    /// The data source of one report request: the tenant connection the report reads from.
    /// </summary>
    public sealed class ReportDao : IDisposable
    {
        public ReportDao(ITellaLinConnection connection)
        {
            Connection = connection;
        }

        public ITellaLinConnection Connection { get; }

        public void Dispose()
        {
        }
    }
}
