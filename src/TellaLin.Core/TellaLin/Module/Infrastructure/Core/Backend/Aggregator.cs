using System.Collections.Generic;
using System.Linq;
using TellaLin.Module.Infrastructure.Events;

namespace TellaLin.Module.Infrastructure.Core.Backend
{
    /// <summary>
    /// The backend event aggregator of the process: a published message is handed to every
    /// subscriber that handles its type, in the order they subscribed.
    /// </summary>
    public static class Aggregator
    {
        private static readonly List<object> Subscribers = new List<object>();

        public static void Subscribe(object subscriber)
        {
            lock (Subscribers)
                if (!Subscribers.Contains(subscriber))
                    Subscribers.Add(subscriber);
        }

        public static void Unsubscribe(object subscriber)
        {
            lock (Subscribers)
                Subscribers.Remove(subscriber);
        }

        public static TMessage PublishMessage<TMessage>(TMessage message)
        {
            List<IHandleBackendMessage<TMessage>> handlers;
            lock (Subscribers)
                handlers = Subscribers.OfType<IHandleBackendMessage<TMessage>>().ToList();
            foreach (var handler in handlers)
                handler.Handle(message);
            return message;
        }
    }
}
