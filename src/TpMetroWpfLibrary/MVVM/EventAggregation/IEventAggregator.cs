using System.Threading.Tasks;

namespace TellaLin.MVVM.EventAggregation
{
    /// <summary>
    /// In-process messaging between view models, controllers and views: each subscriber gets the
    /// messages of every type T it implements <see cref="IHandleMessage{T}"/> for.
    /// </summary>
    public interface IEventAggregator
    {
        void Subscribe(object subscriber);

        void Unsubscribe(object subscriber);

        /// <summary>Hands the message to each handler before returning it, so handlers can fill in results.</summary>
        T PublishMessage<T>(T message);

        Task<T> PublishMessageAsync<T>(T message);
    }
}
