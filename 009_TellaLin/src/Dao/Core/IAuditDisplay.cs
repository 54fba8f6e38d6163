/*
 * Contract for objects that render themselves as a single audit string.
 */
namespace TellaLin.Dao.Core
{
    public interface IAuditDisplay
    {
        string ToAuditString();
    }
}
