using System;
using TellaLin.Dao.Users;
using TellaLin.Enums.Reporting;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services.ReportingService.Events;

/// <summary>
/// Event class for the EventBus
/// </summary>
/// <param name="Connection">DB connection</param>
public record SetUserAttendanceEvent(
    ITellaLinConnection Connection,
    string CustomerToken,
    IUser User,
    AttendanceState AttendanceState,
    DateTime Date);
