/*
 * Scope codes; the search filters treat ValidForAll as matching any selection.
 */
namespace TellaLin.Datafox.DataAccessLayer.Database
{
    public enum ValidFor
    {
        ValidForAll = 0,
        ValidForSelected = 1,
        TimeRecording = 2,
        User = 3,
        Device = 4
    }
}
