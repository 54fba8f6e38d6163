using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace TellaLin.BusinessThreads {

    public delegate void ScreenSaverDelegate(ScreenSaverState screenSaverState);
    public enum ScreenSaverState { ScreenSaverActivated = 0, ScreenSaverDisabled = 1 }

    /// <summary>
    /// Reports only changes in the screen saver state. The state seen at start is the baseline and
    /// is not reported.
    /// </summary>
    public class ScreenSaverThread : BusinessThread {
        private ScreenSaverDelegate screenSaver;
        
        /// <summary>
        /// Requests system parameter info
        /// </summary>
        /// <param name="uAction">Action.</param>
        /// <param name="uiParam">Integer parameter; normally zero.</param>
        /// <param name="pvParam">Integer vector parameter (array).</param>
        /// <param name="fWinIni">Flags.
        /// 0 - no feedback
        /// 1 - Permanentaly update the user profile. The setting is saved in the currently logged on user's profile.
        /// 2 - Broadcast the WM_SETTINGCHANGE message after updating the user profile.
        /// </param>
        /// <remarks>See Google: SystemParametersInfo Function for description.</remarks>
        [DllImport("User32.dll")]
        private static extern int SystemParametersInfo(int uAction, int uiParam, ref int pvParam, int fWinIni);

        /// <summary>
        /// Retrieve last error code.
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern int GetLastError();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="screenSaverDelegate">Client delegate to call when status changes or is polled.</param>
        public ScreenSaverThread(ScreenSaverDelegate screenSaverDelegate) {
            // Unlike RemainderThread, this constructor does not start the thread; the caller must
            // call Start.
            screenSaver = screenSaverDelegate;
        }

        /// <summary>
        /// This thread will run until it is cancelled.
        /// </summary>
        public override void DoWork() {
            bool isRunning = ScreenSaverRunning;
            do {
                // A change is reported up to about one second after it happens.
                Thread.Sleep(1000);
                bool currentState = ScreenSaverRunning;
                if (isRunning != currentState) {
                    if (currentState) {
                        screenSaver(ScreenSaverState.ScreenSaverActivated);
                    }
                    else {
                        screenSaver(ScreenSaverState.ScreenSaverDisabled);
                    }
                }
                // Cancellation is checked only after the sleep and comparison, so it takes effect
                // within about one second.
                isRunning = currentState;
            } while (!CancelThread);
        }

        /// <summary>
        /// True when screen saver is running, false otherwise.
        /// </summary>
        private bool ScreenSaverRunning {
            get {
                // Starting at -1 means a failed call that writes nothing leaves a nonzero value.
                // The response check below keeps that case from counting as running.
                int enabled = -1;
                // See: http://support.microsoft.com/kb/179363
                // Constant=114, the flag for screen saver; this constant is also called SPI_GETSCREENSAVERRUNNING.
                int response = SystemParametersInfo(114, 0, ref enabled, 0);
                return response != 0 && enabled != 0;
            }
        }
    }
}
