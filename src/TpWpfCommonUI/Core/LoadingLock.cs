using System.Runtime.CompilerServices;
using System.Threading;

namespace TellaLin.Wpf.Common.UI.Core
{
    /// <summary>
    /// One running load per owner: acquiring cancels the token handed out before for the same
    /// owner, so a load chain that sees its token cancelled knows a newer load has started.
    /// </summary>
    public static class LoadingLock
    {
        private static readonly ConditionalWeakTable<object, CancellationTokenSource> Locks = new ConditionalWeakTable<object, CancellationTokenSource>();

        public static CancellationToken AcquireLock(object owner)
        {
            lock (Locks)
            {
                if (Locks.TryGetValue(owner, out var previous))
                {
                    previous.Cancel();
                    Locks.Remove(owner);
                }

                var source = new CancellationTokenSource();
                Locks.Add(owner, source);
                return source.Token;
            }
        }
    }
}
