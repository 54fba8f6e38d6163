/*
 * Read-only contract pairing a user's Id, UserId, name, logon name, email and Rights with a
 * parallel set of Covered fields describing a second user.
 */
using System;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    public interface IReportLeadingUser
    {
        string CoveredEmail { get; }
        string CoveredLogonName { get; }
        Guid CoveredUserId { get; }
        string CoveredUserName { get; }
        string Email { get; }
        Guid Id { get; }
        string LogonName { get; }
        UserRights Rights { get; }
        Guid UserId { get; }
        string UserName { get; }
    }
}
