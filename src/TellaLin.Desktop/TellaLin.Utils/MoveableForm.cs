/*
 * Localized form whose client area responds to the mouse like a title bar, so dragging anywhere on
 * the bare form moves the window. After default processing, WndProc rewrites the hit-test result
 * of WM_NCHITTEST.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using TellaLin.Locale;

namespace TellaLin.Utils
{
	/// <summary>
	/// Form that can be moved by dragging its client area.
	/// </summary>
	public class MoveableForm : LocalizedForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public MoveableForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}
		/// <summary>
		/// Passes the localization source to LocalizedForm, then initialises components like the
		/// parameterless constructor.
		/// </summary>
		public MoveableForm(string localizationSourceParameter) : base(localizationSourceParameter)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region WNDPROC handler
		
		/// <summary>
		/// Win32 hit-test message and two of its result codes: client area and caption.
		/// </summary>
		protected const int WM_NCHITTEST = 0x0084;
		protected const int HTCLIENT = 1;
		protected const int HTCAPTION = 2;

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="message"> The Windows Message to process.</param>
		protected override void WndProc(ref System.Windows.Forms.Message message)
		{
			// Base processing runs first so Result holds the default hit-test code. Only HTCLIENT
			// is changed, so borders and the real caption keep their behaviour.
			base.WndProc(ref message);

			// this message intercepting code lets the client area act as the caption, so the form can be dragged
			// be advised that the intercept code can cause unexpected behaviour
			if ((message.Msg == WM_NCHITTEST) && ((int)message.Result == HTCLIENT))
			{
				message.Result = (IntPtr)HTCAPTION;
			}
		}


		#endregion

		#region Windows Forms Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on explicit disposal, not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		// this code block was generated with assistance by the Windows Forms Designer
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion

		#endregion
	}
}
