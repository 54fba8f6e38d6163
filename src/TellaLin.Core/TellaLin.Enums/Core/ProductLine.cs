/*
 * Lists product lines as implicitly numbered members starting with None at 0. Values follow
 * declaration order, so inserting or moving a member changes the numbers of every member after it.
 */
namespace TellaLin.Enums.Core
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum ProductLine
    {
        None,
        AttendanceTerminal,
        Classic,
        Datafox,
        JustTimeTracking,
        Mobile,
        MobileGuard,
        Monitoring,
        NotSet,
        NotSupported,
        ProductLineUndefined,
        Professional,
        ProfessionalMultiUser,
        ProjectSchedule,
        RFID,
        TellaLin,
        TellaLinFirmaSingleUser,
        TellaLinOne,
        TellaLinPro,
        TellaLinPro_Cloud,
        TellaLinTC,
        TellaLinTen,
        TellaLin_WorkingHours,
        TimeWarrior,
        TocoTime,
        Tp3,
        TpFlexible,
        TpOne,
        WebApp,
        wp,
        zp
    }
}
