/*
 * Saves and restores a form's border style, window state and desktop bounds in a section named
 * after the form's full type name, so each form class has its own entries. The caller must invoke
 * ReadEntries and WriteEntries explicitly; neither runs on its own. Every read falls back to the
 * form's current value, so a missing or unparsable entry leaves that property as it is.
 */
using System.Windows.Forms;

namespace TellaLin.Registry{
    /// <summary>
    /// This class handles Form positioning for TimeSheetControl and WorkgroupWindow
    /// </summary>
    public class RegFormPositioning : RegistryBase{
        #region DataMember
        private const string WindowState = "State";
        private const string Left = "Left";
        private const string Top = "Top";
        private const string Width = "Width";
        private const string Height = "Height";
        private const string FormBorderStyle = "Border";
        /// <summary>
        /// The form whose properties are read and written; it is fixed in the constructor and kept
        /// for the object's lifetime.
        /// </summary>
        private readonly Form registeredForm;
        #endregion

        /// <summary>
        /// ctor - the entries are stored in a section named by the full type name of the form
        /// </summary>
        public RegFormPositioning(Form form):base(form.GetType().FullName){
            registeredForm = form;
        }

        /// <summary>
        /// Read registry entries and position the Form
        /// Here we call the procedure explicitly evertime
        /// </summary>
        public void ReadEntries(){
            // Layout is suspended while several properties change, and the finally block resumes
            // it even if a cast or setter throws.
            registeredForm.SuspendLayout();

            try{
                // Border style is restored first because it decides below whether the size is
                // restored too.
                registeredForm.FormBorderStyle = (System.Windows.Forms.FormBorderStyle)GetInteger(FormBorderStyle, (int)registeredForm.FormBorderStyle);
                var state = (FormWindowState)GetInteger(WindowState, (int)registeredForm.WindowState);
                // A stored Minimized state is opened as Normal, so the form never reappears
                // minimized.
                registeredForm.WindowState = state == FormWindowState.Minimized ? FormWindowState.Normal : state;
                if (registeredForm.WindowState == FormWindowState.Normal){
                    // Only sizable borders get the stored width and height; forms with other
                    // borders keep their size and only move.
                    if (registeredForm.FormBorderStyle == System.Windows.Forms.FormBorderStyle.Sizable
                        || registeredForm.FormBorderStyle == System.Windows.Forms.FormBorderStyle.SizableToolWindow){
                        registeredForm.SetDesktopBounds(GetInteger(Left, registeredForm.Left),
                                                        GetInteger(Top, registeredForm.Top),
                                                        GetInteger(Width, registeredForm.Width),
                                                        GetInteger(Height, registeredForm.Height));
                    }else{
                        registeredForm.SetDesktopLocation(GetInteger(Left, registeredForm.Left),
                                                          GetInteger(Top, registeredForm.Top));
                    }
                }
            }
            finally{
                registeredForm.ResumeLayout(true);
            }
        }

        public void WriteEntries(){
            SetInteger(FormBorderStyle, (int) registeredForm.FormBorderStyle);
            SetInteger(WindowState, (int) registeredForm.WindowState);
            // Bounds are written only in Normal state, so a maximized form does not overwrite the
            // last normal position and size.
            if (registeredForm.WindowState == FormWindowState.Normal){
                // just in normal state
                SetInteger(Left,registeredForm.Left);
                SetInteger(Top,registeredForm.Top);
                SetInteger(Width, registeredForm.Width);
                SetInteger(Height, registeredForm.Height);
            }
        }
    }
}
