/*
 * Shows a warning with Retry and Cancel when a database connection fails, and returns true for
 * Retry. On Cancel it sets the supplied AutoResetEvent, which lets one thread waiting on that
 * event go on. A null event is accepted and then nothing is signalled.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using PrilaVia.Utils.Localization;
using TellaLin.Utils;

namespace TellaLin.Xtras
{
    /// <summary>
    /// Asks whether a failed database connection is tried again.
    /// </summary>
    public static class ConnectionFailureDialog
    {
        public delegate bool FailureThreadDelegate(string connection, Exception exception, AutoResetEvent autoResetEvent);

        private enum Resources
        {
            ConnectionFailed
        }

        /// <summary>
        /// True to try again; on false the waiting connects are released.
        /// </summary>
        public static bool Run(string connection, Exception exception, AutoResetEvent autoResetEvent)
        {
            // The text is looked up in the TpCommonDialogs locale source under the key
            // ConnectionFailed, with the German text as the given default. In it, {0} takes the
            // connection and {1} the exception message.
            var text = Localization.Singleton.GetReader("TpCommonDialogs").GetRegisteredString(typeof(ConnectionFailureDialog), Resources.ConnectionFailed.ToString(),
                "Die Verbindung zur Datenbank {0} ist fehlgeschlagen:\n{1}");
            var retry = MessageBox.Show(string.Format(text, connection, exception.Message), ApplicationHelper.ProductLabel,
                MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry;
            if (!retry && autoResetEvent != null)
                autoResetEvent.Set();
            return retry;
        }
    }
}
