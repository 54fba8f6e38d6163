/*
 * Keeps subscribers in a list of weak references guarded by a lock. Subscribe and Unsubscribe both
 * prune entries whose target has been collected. Publishing snapshots the matching handlers under
 * the lock and calls them after releasing it, so a handler may subscribe or unsubscribe without
 * deadlocking or changing the list being iterated. A subscriber receives every message type T for
 * which it implements IHandleMessage of T.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TellaLin.MVVM.EventAggregation
{
    /// <summary>
    /// Holds subscribers weakly, so a subscriber that is never unsubscribed can still be collected.
    /// Handlers run synchronously on the publishing thread.
    /// </summary>
    public class EventAggregator : Metro.Wpf.EventAggregation.IEventAggregator
    {
        private readonly List<WeakReference> subscribers = new List<WeakReference>();

        public void Subscribe(object subscriber)
        {
            lock (subscribers)
            {
                subscribers.RemoveAll(s => !s.IsAlive);
                // A repeated Subscribe with the same object is ignored, so each handler runs once
                // per publish.
                if (!subscribers.Any(s => ReferenceEquals(s.Target, subscriber)))
                {
                    subscribers.Add(new WeakReference(subscriber));
                }
            }
        }

        public void Unsubscribe(object subscriber)
        {
            lock (subscribers)
            {
                subscribers.RemoveAll(s => !s.IsAlive || ReferenceEquals(s.Target, subscriber));
            }
        }

        public virtual T PublishMessage<T>(T message)
        {
            List<IHandleMessage<T>> handlers;
            lock (subscribers)
            {
                // Collected targets are null and fall out at OfType. The interface has no
                // variance, so a handler of a base type does not receive a message published as a
                // derived type.
                handlers = subscribers.Select(s => s.Target).OfType<IHandleMessage<T>>().ToList();
            }

            foreach (var handler in handlers)
            {
                // An exception from one handler stops the remaining handlers and propagates to the
                // publisher.
                handler.Handle(message);
            }

            return message;
        }

        public Task<T> PublishMessageAsync<T>(T message)
        {
            // All handlers have already run before this returns an already-completed task. A
            // handler's exception is thrown directly, not stored in the task.
            return Task.FromResult(PublishMessage(message));
        }
    }
}
