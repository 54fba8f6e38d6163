/*
 * Audit event for a created entity. It adds nothing to the base, so only its type marks it as a
 * creation.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.Audit
{
    public class CreateEntityEvent<T> : AuditEntityEvent<T> where T : EntityDto
    {
        public CreateEntityEvent(TpAuthentication authentication, T entity) : base(authentication, entity)
        {
        }
    }
}
