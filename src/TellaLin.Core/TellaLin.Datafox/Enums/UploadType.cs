/*
 * Kind of data an upload moved, as shown in device log entries; None is 0.
 */
namespace TellaLin.Datafox.Enums
{
    public enum UploadType
    {
        None = 0,
        Initialize = 1,
        SystemTime = 2,
        PersonnelData = 3,
        ProjectData = 4,
        TaskData = 5,
        CustomerData = 6,
        ShortBusinessTrip = 7,
        Balance = 8,
        Infotext = 9,
        Records = 10
    }
}
