/*
 * Audit event for an updated entity. It holds the same caller and entity pair as the other event
 * types.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.Audit
{
    public class UpdateEntityEvent<T> : AuditEntityEvent<T> where T : EntityDto
    {
        public UpdateEntityEvent(TpAuthentication authentication, T entity) : base(authentication, entity)
        {
        }
    }
}
