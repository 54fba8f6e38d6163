/*
 * Contract a subscriber implements once for each message type it wants.
 */
namespace TellaLin.MVVM.EventAggregation
{
    public interface IHandleMessage<T>
    {
        void Handle(T message);
    }
}
