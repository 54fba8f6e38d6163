/*
 * Lets an object render itself as a string for audit output.
 */
namespace TellaLin.Module.Infrastructure.DatabaseProvider
{
    public interface IAuditDisplay
    {
        string ToAuditString();
    }
}
