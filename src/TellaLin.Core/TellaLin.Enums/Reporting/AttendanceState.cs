using System.ComponentModel;
using TellaLin.Enums.Core;

namespace TellaLin.Enums.Reporting {
    /// <summary>
    /// Colours are numbered in declaration order, from Green = 1 to Red = 6, so reordering them
    /// renumbers them. Each label key equals the member name.
    /// </summary>
    [TypeConverter(typeof(UITypeConverter))]
    public enum AttendanceState
    {

        [UIDescription(typeof(AttendanceStateRes), "Undefined", UIAttributeUsage.Both)]
        Undefined,

        [UIDescription(typeof(AttendanceStateRes), "Green", UIAttributeUsage.Both)]
        Green,

        [UIDescription(typeof(AttendanceStateRes), "Blue", UIAttributeUsage.Both)]
        Blue,

        [UIDescription(typeof(AttendanceStateRes), "Black", UIAttributeUsage.Both)]
        Black,

        [UIDescription(typeof(AttendanceStateRes), "Gray", UIAttributeUsage.Both)]
        Gray,

        [UIDescription(typeof(AttendanceStateRes), "Yellow", UIAttributeUsage.Both)]
        Yellow,

        [UIDescription(typeof(AttendanceStateRes), "Red", UIAttributeUsage.Both)]
        Red,

        NotSet, Working, Mobile, OnBreak, Break, AfterWorkday, Absent, AbsentWithInputs, DuringAbsence, Holiday, HomeOffice, NoDevice, NoAccountAssigned, NoAttendance, ClockedIn, ClockedOut, ClockedOutWithInputs,

        // The core-time check's (029) names for the attendance's states (037 GetUserAttendance): not come by the core
        // time's start is HomeOffice (no running entry, none stored now, nothing worked today, the day's usage Normal or
        // Mobile), ill the absence an absence entry covers, in office logged on, on a business trip mobile.
        CoreTimeViolation = HomeOffice, Ill = DuringAbsence, InOffice = Working, BusinessTrip = Mobile

    }

}
