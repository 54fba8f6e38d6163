/*
 * Saves and restores a WinForms form's border style, window state and desktop bounds in a settings
 * section named after the form's full type name. ReadEntries applies stored values with layout
 * suspended and falls back to the form's current values for missing keys. WriteEntries stores the
 * current ones. Left, Top, Width and Height are written and applied only for a normal window.
 */
using System.Linq;
using System.Windows.Forms;
using Form = System.Windows.Forms.Form;
using Screen = System.Windows.Forms.Screen;

namespace TellaLin.Business.Client.Registry
{
    internal class RegFormPositioning : RegistryBase
    {
        private const string WindowState = "State";
        private const string Left = "Left";
        private const string Top = "Top";
        private const string Width = "Width";
        private const string Height = "Height";
        private const string FormBorderStyle = "Border";

        private Form registeredForm;

        #region Constructors
        public RegFormPositioning(Form form) : base(form.GetType().FullName)
        {
            registeredForm = form;
        }
        #endregion

        #region Public Methods
        public void ReadEntries()
        {
            registeredForm.SuspendLayout();
            try
            {
                registeredForm.FormBorderStyle = (System.Windows.Forms.FormBorderStyle)GetInteger(FormBorderStyle, (int)registeredForm.FormBorderStyle);
                // Position and size apply only to a normal window; a saved minimized state is
                // restored as normal, and for maximized the stored bounds are ignored.
                var state = (FormWindowState) GetInteger(WindowState, (int) registeredForm.WindowState);
                registeredForm.WindowState = state == FormWindowState.Minimized ? FormWindowState.Normal : state;
                if (registeredForm.WindowState == FormWindowState.Normal)
                {
                    var left = GetInteger(Left, registeredForm.Left);
                    var top = GetInteger(Top, registeredForm.Top);
                    // A stored point off every working area leaves the form at its current
                    // location and size.
                    if (!IsVisibleOnAnyScreen(left, top))
                        return;

                    // Only sizable borders take the stored width and height. Fixed borders get the
                    // location alone, so their own size is kept.
                    if (registeredForm.FormBorderStyle == System.Windows.Forms.FormBorderStyle.Sizable ||
                        registeredForm.FormBorderStyle == System.Windows.Forms.FormBorderStyle.SizableToolWindow)
                        registeredForm.SetDesktopBounds(left, top,
                                                        GetInteger(Width, registeredForm.Width),
                                                        GetInteger(Height, registeredForm.Height));
                    else
                        registeredForm.SetDesktopLocation(left, top);
                }
            }
            finally
            {
                // Runs on the early return for an off-screen position too, so layout is never left
                // suspended.
                registeredForm.ResumeLayout(true);
            }
        }

        private bool IsVisibleOnAnyScreen(int x, int y)
        {
            // Both the top-left pixel and the point 64 pixels right and down must lie in some
            // screen's working area, not necessarily the same one, so a barely showing corner
            // counts as off-screen. Example: left=1900 on one 1920-wide screen puts 1964 outside,
            // which gives false.
            return Screen.AllScreens.Any(screen => screen.WorkingArea.IntersectsWith(new System.Drawing.Rectangle(x, y, 1, 1)))
                    && Screen.AllScreens.Any(screen => screen.WorkingArea.IntersectsWith(new System.Drawing.Rectangle(x + 64, y + 64, 1, 1)));
        }

        public void WriteEntries()
        {
            SetInteger(FormBorderStyle, (int)registeredForm.FormBorderStyle);
            SetInteger(WindowState, (int) registeredForm.WindowState);
            // Bounds of a maximized or minimized window are not written, so the earlier normal
            // bounds stay stored for the next restore.
            if (registeredForm.WindowState == FormWindowState.Normal)
            {
                SetInteger(Left, registeredForm.DesktopBounds.Left);
                SetInteger(Top, registeredForm.DesktopBounds.Top);
                SetInteger(Width, registeredForm.DesktopBounds.Width);
                SetInteger(Height, registeredForm.DesktopBounds.Height);
            }
        }

        #endregion
    }
}
