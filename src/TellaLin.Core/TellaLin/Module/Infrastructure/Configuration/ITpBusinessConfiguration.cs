/*
 * Business settings: a settable module path and a read-only default SQL timeout.
 */
namespace TellaLin.Module.Infrastructure.Configuration
{
    public interface ITpBusinessConfiguration
    {
        string ModulePath { get; set; }

        int DefaultSqlTimeout { get; }
    }
}
