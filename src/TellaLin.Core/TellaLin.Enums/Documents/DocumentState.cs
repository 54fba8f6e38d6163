/*
 * Two storage states, numbered implicitly: Stored is 0 and TemporarilyStored is 1.
 */
namespace TellaLin.Enums.Documents
{
    public enum DocumentState
    {
        Stored, TemporarilyStored
    }
}
