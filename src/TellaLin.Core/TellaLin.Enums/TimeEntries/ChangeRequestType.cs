/*
 * Kinds of change request: Create is 0, Change is 1 and Delete is 2.
 */
namespace TellaLin.Enums.TimeEntries
{
    public enum ChangeRequestType
    {
        Create, Change, Delete
    }
}
