using System.Threading;

namespace TellaLin.BusinessThreads {

    /// <summary>
    /// Base for worker threads. A subclass supplies DoWork and must read CancelThread itself to
    /// stop.
    /// </summary>
    public abstract class BusinessThread {
        private bool cancelThread;
        private Thread threadHandle;
        public abstract void DoWork();
        protected bool CancelThread { get { return cancelThread; } }

        /// <summary>
        /// Request cancelation of the thread. A thread must check CancelThreads
        /// flag occasionally; there is no way to asynchronously interrupt a thread.
        /// </summary>
        public void Cancel() {
            cancelThread = true;
        }

        /// <summary>
        /// Handle to the thread. The handle is set in the Start() method.
        /// </summary>
        public Thread ThreadHandle {
            get { return threadHandle; }
            set { threadHandle = value; }
        }

        /// <summary>
        /// Start the thread.
        /// </summary>
        /// <returns>Thread reference to the thread being started. The reference is to the same thread
        /// designated by the class property ThreadHandle.</returns>
        public Thread Start() {
            // Each call creates a new thread and replaces the handle kept from any earlier call.
            ThreadHandle = new Thread(DoWork);
            ThreadHandle.IsBackground = true;
            ThreadHandle.Start();
            return ThreadHandle;
        }
    }
}
