/*
 * Holds the database version as a single shared double constant.
 */
namespace TellaLin.Module.Infrastructure.DatabaseProvider
{
    public static class TpConst
    {
        public const double DATABASE_VERSION = 5.3;        
    }
}
