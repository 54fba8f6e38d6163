/*
 * Named in-process lock: each name shares one static monitor object, the constructor blocks until
 * it holds it and reports whether it waited, and Dispose releases it.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace TellaLin.Business
{
    public class MutexSlim : IDisposable
    {
        private static readonly ConcurrentDictionary<string, object> mutexDictionary =
            new ConcurrentDictionary<string, object>();

        private readonly string mutexName;

        public MutexSlim(string name, out bool neededToWait)
        {
            mutexName = name;
            mutexDictionary.TryAdd(name, new object());

            var mutex = mutexDictionary[name];
            // A zero-timeout attempt detects contention first, and then the call waits without
            // limit.
            neededToWait = !Monitor.TryEnter(mutex, 0);
            if (neededToWait)
            {
                Monitor.TryEnter(mutex, -1);
            }
        }

        /// <summary>
        /// Monitor.Exit needs the thread that entered, so dispose on the constructing thread.
        /// </summary>
        public void Dispose()
        {
            if (mutexDictionary.TryGetValue(mutexName, out var mutex))
            {
                Monitor.Exit(mutex);
            }
        }
    }
}
