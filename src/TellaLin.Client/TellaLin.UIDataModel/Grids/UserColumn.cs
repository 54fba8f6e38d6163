/*
 * Grid column indices for user data. Several names are aliases for the same value.
 */
namespace TellaLin.UIDataModel.Grids
{
    public enum UserColumn
    {
        LogonName = 0,
        Password = 1,
        UserName = 2,
        Rights = 3,
        IsSelfEmployed = 4,
        IsOvertimeRestricted = 5,
        IsOvertimePaid = 6,
        PreviousOvertime = 7,
        PreviousSickDays = 8,
        DefaultBeginOfWork = 9,
        /// <summary>
        /// Each alias equals the member it names, for example EmployeeNumberDescription is 0.
        /// LogonDescription and SelfEmployed are both 4.
        /// </summary>
        EmployeeNumberDescription = LogonName, EmployeeFirstName = Password, EmployeeLastNameDescription = UserName,
        EmployeeForename = Rights, LogonDescription = IsSelfEmployed, SelfEmployed = IsSelfEmployed,
    }
}
