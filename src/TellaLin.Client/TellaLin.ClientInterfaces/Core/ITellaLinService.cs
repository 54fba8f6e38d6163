namespace TellaLin.ClientInterfaces.Core
{
    /// <summary>
    /// Marks a client-side service.
    /// </summary>
    public interface ITellaLinService
    {
    }
}
