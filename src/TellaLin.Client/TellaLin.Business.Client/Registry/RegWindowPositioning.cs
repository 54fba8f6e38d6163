/*
 * Stores and restores a WPF Window's resize mode, window state, position and size as integer
 * values through RegistryBase. The window type's full name is passed to the base constructor.
 * WriteEntries saves the values, and ReadEntries applies them back.
 */
using System.Linq;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Forms;
using PrilaVia;

namespace TellaLin.Business.Client.Registry
{
	internal class RegWindowPositioning : RegistryBase
	{
		private const string WINDOW_STATE = "State";
		private const string LEFT = "Left";
		private const string TOP = "Top";
		private const string WIDTH = "Width";
		private const string HEIGHT = "Height";
		private const string RESIZE_MODE = "ResizeMode";

		private readonly Window registeredWindow;

		public RegWindowPositioning(Window window)
			: base(window.GetType().FullName)
		{ 
			this.registeredWindow = window;
		}

		/// <summary>
		/// Een positie lezen uit de registry
		/// </summary>
		public void ReadEntries()
		{
			// Each read passes the window's current value as the fallback argument.
			registeredWindow.ResizeMode = (ResizeMode)GetInteger(RESIZE_MODE, (int)registeredWindow.ResizeMode, null);
			var storedState = (WindowState)GetInteger(WINDOW_STATE, (int)registeredWindow.WindowState, null);
			// A stored Minimized state is reopened as Normal.
			registeredWindow.WindowState = storedState == WindowState.Minimized ? WindowState.Normal : storedState;
			if (registeredWindow.WindowState == WindowState.Normal)
			{
				var left = GetInteger(LEFT, (int)registeredWindow.Left, null);
				var top = GetInteger(TOP, (int)registeredWindow.Top, null);
				// If the saved top-left corner isn't on a screen, position and size are left as
				// they are.
				if (!IsVisibleOnAnyScreen(left, top)) { return; }

				// Size is applied only to resizable windows; fixed-size windows get only the
				// position.
				if (registeredWindow.ResizeMode == ResizeMode.CanResize ||
						registeredWindow.ResizeMode == ResizeMode.CanResizeWithGrip)
				{
					registeredWindow.Left = left;
					registeredWindow.Top = top;
					registeredWindow.Width = GetInteger(WIDTH, (int)registeredWindow.ActualWidth, null);
					registeredWindow.Height = GetInteger(HEIGHT, (int)registeredWindow.ActualHeight, null);
				}
				else
				{
					registeredWindow.Left = left;
					registeredWindow.Top = top;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this window is in a visible screen area.
		/// </summary>
		private bool IsVisibleOnAnyScreen(int x, int y)
		{
			// Both the pixel at (x, y) and the one 64 pixels right and down must lie in some
			// screen's working area. Example: on a single screen with working area 0..1919 wide,
			// x=1900 passes the first test, but 1964 fails the second, so the result is false.
			return Screen.AllScreens.Any(screen => screen.WorkingArea.IntersectsWith(new System.Drawing.Rectangle(x, y, 1, 1)))
				&& Screen.AllScreens.Any(screen => screen.WorkingArea.IntersectsWith(new System.Drawing.Rectangle(x + 64, y + 64, 1, 1)));
		}

		/// <summary>
		/// Eine Position in die Registry schreiben
		/// </summary>
		public void WriteEntries()
		{
			SetInteger(RESIZE_MODE, (int)registeredWindow.ResizeMode, null);
			SetInteger(WINDOW_STATE, (int)registeredWindow.WindowState, null);
			// Bounds are written only in Normal state, so a maximized window keeps the last normal
			// bounds stored.
			if (registeredWindow.WindowState == WindowState.Normal)
			{
				// Left and Top are doubles; the int cast truncates them.
				SetInteger(LEFT, (int)registeredWindow.Left, null);
				SetInteger(TOP, (int)registeredWindow.Top, null);
				SetInteger(WIDTH, (int)registeredWindow.ActualWidth, null);
				SetInteger(HEIGHT, (int)registeredWindow.ActualHeight, null);
			}
		}
	} // Ende Klasse RegWindowPositioning
}// Ende Namespace TellaLin.Business.Client.Registry
