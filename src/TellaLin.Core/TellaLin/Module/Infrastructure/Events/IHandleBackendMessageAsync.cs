/*
 * Async handler returning a Task of the same message type; unlike the sync handler, it is
 * invariant.
 */
using System.Threading.Tasks;

namespace TellaLin.Module.Infrastructure.Events
{
    public interface IHandleBackendMessageAsync<TMessage>
    {
        Task<TMessage> Handle(TMessage message);
    }
}
