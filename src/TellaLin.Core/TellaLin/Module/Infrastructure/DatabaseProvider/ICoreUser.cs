/*
 * User entity carrying audit fields and an audit string, with a UserId in addition to the
 * inherited Id.
 */
using System;

namespace TellaLin.Module.Infrastructure.DatabaseProvider
{
    public interface ICoreUser : IAuditEntity, IAuditDisplay
    {
        Guid UserId { get; set; }

        string LogonName { get; set; }
        string UserName { get; set; }
        string Email { get; set; }
        string UserCode { get; set; }
    }
}
