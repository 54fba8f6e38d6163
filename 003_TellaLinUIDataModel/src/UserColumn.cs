/*
 * Gives fixed numeric values 0 to 9 to the user data fields, one member per field.
 */
namespace TellaLin.UIDataModel
{
    public enum UserColumn
    {
        LogonName = 0,
        Md5PassHash = 1,
        UserName = 2,
        Rights = 3,
        IsSelfEmployed = 4,
        IsOvertimeRestricted = 5,
        IsOvertimePaid = 6,
        PreviousOvertime = 7,
        PreviousSickDays = 8,
        DefaultBeginOfWork = 9
    }
}
