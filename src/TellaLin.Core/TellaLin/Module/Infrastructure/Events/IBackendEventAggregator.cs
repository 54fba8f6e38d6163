/*
 * Registers subscriber objects and publishes a message, either synchronously or as a Task,
 * returning a message of the same type.
 */
using System.Threading.Tasks;

namespace TellaLin.Module.Infrastructure.Events
{
    public interface IBackendEventAggregator
    {
        void Subscribe(object subscriber);
        void Unsubscribe(object subscriber);
        TMessage PublishMessage<TMessage>(TMessage message);
        Task<TMessage> PublishMessageAsync<TMessage>(TMessage message);
    }
}
