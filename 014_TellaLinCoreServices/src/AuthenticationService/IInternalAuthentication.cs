/*
 * Declares the authentication contract: turning a TpAuthentication into an ITellaLinConnection,
 * checking it against a right, narrowing user or entity ids to what a connection may see, and
 * validating logons or identity switches. Each method reports problems through an out TpFault next
 * to its return value.
 */
using System;
using System.Collections.Generic;

using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Core.Services.AuthenticationService.Dto;

using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Enums.CustomFields;
using Guid = System.Guid;


namespace TellaLin.Core.Services.AuthenticationService
{
    public interface IInternalAuthentication
    {
        Guid IdentityId { get; }
        Guid PrincipalId { get; }

        bool IsTechnicalAccount { get; }

        ITellaLinConnection MapTellaLinConnection(TpAuthentication authentication, out TpFault fault);

        /// <summary>
        /// A caller that omits neededRight is checked against "core@logon", and one that omits
        /// applicationKeys passes null.
        /// </summary>
        ITellaLinConnection Evaluate(TpAuthentication authentication, out TpFault fault, string neededRight = "core@logon", string[] applicationKeys = null);

        IEnumerable<ICoreUser> ApplyCoverage(ITellaLinConnection connection, out TpFault fault, IEnumerable<Guid> userIds);
        IEnumerable<IEntity> ApplyCoverage(ITellaLinConnection connection, out TpFault fault, SourceData source, IEnumerable<Guid> staticIds, bool sensitiveData = false);

        ValidatedAuthenticationDto ValidateAuthentication(out TpFault fault, TpAuthentication authentication, string[] applicationKeys);
        bool ValidateIdentitySwitch(ITellaLinConnection connection, out TpFault fault);
    }
}
