/*
 * Audit event for a deleted entity. It passes both arguments unchanged to the base, so only its
 * type tells it apart.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.Audit
{
    public class DeleteEntityEvent<T> : AuditEntityEvent<T> where T : EntityDto
    {
        public DeleteEntityEvent(TpAuthentication authentication, T entity) : base(authentication, entity)
        {
        }
    }
}
