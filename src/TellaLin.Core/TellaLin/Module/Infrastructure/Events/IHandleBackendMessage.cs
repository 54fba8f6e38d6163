/*
 * Contravariant handler, so a handler for a base type also accepts derived messages.
 */
namespace TellaLin.Module.Infrastructure.Events
{
    public interface IHandleBackendMessage<in TMessage>
    {
        void Handle(TMessage message);
    }
}
