/*
 * Module states use implicit values 0 to 6, so reordering the members renumbers them.
 */
namespace TellaLin.Web.Infrastructure
{
    public enum ModuleState
    {
        Uninstalled,

        NeedConfiguration,

        NeedDatabaseUpdate,

        NeedApplicationUpdate,

        Error,

        Activated,

        Deactivated
    }
}
