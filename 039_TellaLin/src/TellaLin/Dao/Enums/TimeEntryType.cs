using System;

namespace TellaLin.Dao.Enums
{
    /// <summary>
    /// Kind of a time entry; the values are positional, so inserting one shifts all later ones.
    /// </summary>
    [Serializable()]
    public enum TimeEntryType
    {
        WorkTime,
        DrivingTime,
        Leave,
        Sickness,
        TakeOvertime,
        BankHoliday, 
		OfficialBankHoliday,
        Weekend
    }
}
