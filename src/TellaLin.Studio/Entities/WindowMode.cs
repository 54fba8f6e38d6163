/*
 * Names two window sizing modes with the fixed integer values 0 and 1.
 */
namespace TellaLin.Studio.Entities
{
    public enum WindowMode : int
    {
        Sizeable = 0,
        FullScreen = 1
    }
}
