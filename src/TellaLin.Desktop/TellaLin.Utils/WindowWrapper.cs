using System;
using System.Windows.Forms;

namespace TellaLin.Utils
{
	/// <summary>
	/// A native window handle as the owner of WinForms dialogs.
	/// </summary>
	public class WindowWrapper : IWin32Window
	{
		public WindowWrapper(IntPtr handle)
		{
			Handle = handle;
		}

		public IntPtr Handle { get; private set; }
	}
}
