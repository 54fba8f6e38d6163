using System;
using System.Threading;
using System.Windows.Forms;

namespace TellaLin.BusinessThreads {

    public delegate void RemainderDelegate();

    public class RemainderThread : BusinessThread {
        private TimeSpan remaindAfter;
        private RemainderDelegate remainder;
        private RemainderDelegate onCancel;
        private RemainderDelegate interrupt;

        /// <summary>
        /// Delegate that will be called when time elapses.
        /// </summary>
        public RemainderDelegate Remainder { get { return remainder; } }

        /// <summary>
        /// Time span from now to elapse before calling the remainder delegate.
        /// </summary>
        public TimeSpan RemaindAfter { get { return remaindAfter; } }

        /// <summary>
        /// Delegate to be called if thread is cancelled.
        /// </summary>
        public RemainderDelegate OnCancel { get { return onCancel; } }

        /// <summary>
        /// Constructor to create a thread that will call the remainder function after the designated timespan.
        /// </summary>
        /// <param name="remaindAfterTimeSpan">Time from creation of thread after which the function remainderDelagte is called.</param>
        /// <param name="remainderDelegate">Function to be called when remaindAfterTimeSpan has elapsed.</param>
        /// <param name="cancelDelegate">Function to be called</param>
        public RemainderThread(TimeSpan remaindAfterTimeSpan,
                                RemainderDelegate remainderDelegate,
                                RemainderDelegate cancelDelegate) {
            remaindAfter = remaindAfterTimeSpan;
            remainder = remainderDelegate;
            onCancel = cancelDelegate;
            // The thread starts inside the constructor, so every field it reads must be assigned
            // above this call.
            Start();
        }

        /// <summary>
        /// This thread starts a timer and runs until the timer elapses or the thread
        /// receives a request to be cancelled. When timer elapses, the thread calls the remainder delegate.
        /// If thread receives a cancel request, the thread exits without calling the remainder function.
        /// </summary>
        public override void DoWork() {
            while (true) {
                // The deadline is recomputed each cycle from when the previous Remainder call
                // returned, so callbacks repeat; for example, 5 minutes gives calls at about 5, 10
                // and 15 minutes.
                DateTime endTime = DateTime.Now.Add(RemaindAfter);
                while (DateTime.Now < endTime) {
                    Application.DoEvents(); // Yield to main thread, in Winform this means we let Windows messages run.
                    // Cancellation and interrupts are checked every 25 ms, so they take effect
                    // within about that delay.
                    Thread.Sleep(25);
                    if (CancelThread) {
                        if (onCancel != null) {
                            OnCancel();
                        }
                        // Returning here skips Remainder for the cycle under way.
                        return;
                    }
                    if (interrupt != null) {
                        interrupt();
                        // Cleared after the call so the same request is not run again at the next
                        // check.
                        interrupt = null;
                    }
                }
                // Remainder is called without a null check, so the constructor needs a non-null
                // remainderDelegate.
                Remainder();
            }
        }

        /// <summary>
        /// Given a delegate function, call it the next time the timer cycles through.
        /// </summary>
        /// <param name="interruptionDelegate">Function to call on the next timer cycle.</param>
        public void Interrupt(RemainderDelegate interruptionDelegate) {
            interrupt = interruptionDelegate;
        }

        /// <summary>
        /// Block current processing until the thread enters the designated state.
        /// </summary>
        /// <param name="state">State to wait for.</param>
        public void WaitUntilState(ThreadState state) {
            // Compares for exact equality with no timeout, so this blocks until the thread reports
            // exactly that state.
            while (ThreadHandle.ThreadState != state) {
                Thread.Sleep(25);
            }
        }
    }
}
