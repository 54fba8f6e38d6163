using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Dao.Reporting;

namespace TellaLin.Core.Services
{
    public partial class ReportingServiceImpl
    {
        /// <summary>
        /// Attendance of the searched users, from the cache where it is current; only users with an
        /// entry between from and to are kept.
        /// </summary>
        private List<ReportAttendanceDto> GetUserAttendance(ReportDao dao, DateTime from, DateTime to, DateTime generationTime, UserSearchDto searchDto)
        {
            return QueryUserAttendance(dao.Connection, searchDto).Where(a => a.Date >= from && a.Date <= to).ToList();
        }
    }
}
