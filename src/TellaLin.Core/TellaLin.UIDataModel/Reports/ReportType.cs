/*
 * Report kinds with implicit values in declaration order, UserBased 0 through UserList 13.
 * Inserting a member renumbers every member after it.
 */
namespace TellaLin.UIDataModel.Reports
{
    public enum ReportType
    {
        UserBased,
        ProjectBased,
        ProjectUserBased,
        SummaryBased,
        SummaryDetailBased,
        AnonymizedSummaryDetailBased,
        ProjectTimesBased,
        DSGVO,
        ProjectMasterdata,
        CustomerMasterdata,
        UserMasterdata,
        UserAttendance,
        SalaryExport,
        UserList,
    }
}
