/*
 * Direction of a ConvertOvertimeAndLeaveDto booking: overtime into leave, or leave into overtime.
 */
namespace TellaLin.Core.Services.TimeEntryService.Dto
{
    public enum TimeEntryConvertOvertimeLeaveEnum
    {
        OvertimeToLeave,
        LeaveToOvertime
    }
}
