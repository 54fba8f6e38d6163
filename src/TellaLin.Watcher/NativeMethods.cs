using System;
using System.Runtime.InteropServices;

namespace TellaLin.Watcher
{
    /// <summary>The user32 calls the watcher sends its window messages with.</summary>
    internal static class NativeMethods
    {
        public const int HWND_BROADCAST = 0xffff;

        [Flags]
        public enum SendMessageTimeoutFlags : uint
        {
            SMTO_NORMAL = 0x0,
            SMTO_BLOCK = 0x1,
            SMTO_ABORTIFHUNG = 0x2
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr SendMessageTimeout(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam,
            SendMessageTimeoutFlags flags, uint timeout, out nint result);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern uint RegisterWindowMessage(string message);
    }

    /// <summary>The window messages the TellaLin programs broadcast to each other.</summary>
    internal static class NativeTpMessages
    {
        /// <summary>A second watcher asks the running one to show its window.</summary>
        public static readonly uint WM_SHOWME = NativeMethods.RegisterWindowMessage("WM_SHOWME_TELLALIN_WATCHER");

        /// <summary>The logging context changed; the clients reload it.</summary>
        public static readonly uint WM_UPDATE_CLIENT_CONTEXT = NativeMethods.RegisterWindowMessage("WM_UPDATE_CLIENT_CONTEXT_TELLALIN");
    }
}
