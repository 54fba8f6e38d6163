using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TellaLin.Utils
{
	/// <summary>
	/// Draws the user's attention to a form: flashes its task bar button on Windows, activates it elsewhere.
	/// </summary>
	public static class FlashWindow
	{
		[DllImport("user32.dll")]
		private static extern bool FlashWindowEx(ref FLASHWINFO info);

		[StructLayout(LayoutKind.Sequential)]
		private struct FLASHWINFO
		{
			public uint cbSize;
			public IntPtr hwnd;
			public uint dwFlags;
			public uint uCount;
			public uint dwTimeout;
		}

		private const uint FLASHW_ALL = 3;
		private const uint FLASHW_TIMERNOFG = 12;

		public static void Flash(Form form)
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
			{
				form.Activate();
				return;
			}
			var info = new FLASHWINFO { hwnd = form.Handle, dwFlags = FLASHW_ALL | FLASHW_TIMERNOFG };
			info.cbSize = (uint)Marshal.SizeOf(info);
			FlashWindowEx(ref info);
		}
	}
}
