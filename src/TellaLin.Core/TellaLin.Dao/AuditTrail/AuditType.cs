/*
 * Kinds of audit entry; Default is zero, so an unset value reads as Default.
 */
namespace TellaLin.Dao.AuditTrail
{
    public enum AuditType
    {
        Default, User, Read, Create, Update, Change, Delete, Saving, UpdateData, ModifyData, Skip, LogStandard, Workflow, Activity, ProjectInfo, Nature, ExportSalaryTimes, DagoSpecific
    }
}
