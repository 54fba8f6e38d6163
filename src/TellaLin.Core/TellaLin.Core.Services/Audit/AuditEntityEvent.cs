/*
 * Carries the authenticated caller and the entity DTO they acted on, as the shared shape of every
 * audit event.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.Audit
{
    public abstract class AuditEntityEvent<T> where T : EntityDto
    {
        /// <summary>
        /// Stores both arguments as given, with no null checks.
        /// </summary>
        protected AuditEntityEvent(TpAuthentication authentication, T entity)
        {
            Authentication = authentication;
            Entity = entity;
        }
        public TpAuthentication Authentication { get; }

        public T Entity { get; }
    }
}
