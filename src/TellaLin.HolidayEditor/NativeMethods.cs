using System;
using System.Runtime.InteropServices;

namespace TellaLin.HolidayEditor
{
    /// <summary>The user32 call the holiday editor broadcasts its window message with.</summary>
    internal static class NativeMethods
    {
        [Flags]
        public enum SendMessageTimeoutFlags : uint
        {
            SMTO_NORMAL = 0x0,
            SMTO_BLOCK = 0x1,
            SMTO_ABORTIFHUNG = 0x2
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr SendMessageTimeout(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam,
            SendMessageTimeoutFlags flags, uint timeout, out IntPtr result);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern uint RegisterWindowMessage(string message);
    }

    /// <summary>The window messages the TellaLin programs broadcast to each other.</summary>
    internal static class NativeTpMessages
    {
        /// <summary>The database connection changed; the clients reconnect.</summary>
        public static readonly uint WM_UPDATE_DB_CONNECTION = NativeMethods.RegisterWindowMessage("WM_UPDATE_DB_CONNECTION_TELLALIN");
    }
}
