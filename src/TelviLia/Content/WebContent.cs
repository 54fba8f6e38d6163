/*
 * Hosts a web browser below a Close bar; Url forwards to the browser, and clicking Close raises
 * CloseWebContentEvent.
 */
using System;

namespace TellaLin.TelviLia.Content
{
	public partial class WebContent : TellaLin.Locale.LocalizedControl
	{
		public event System.EventHandler CloseWebContentEvent;

		public WebContent()
		{
			InitializeComponent();
		}

		public Uri Url
		{
			get { return webBrowser.Url; }
			set { webBrowser.Url = value; }
		}

		private void OnClose(object sender, System.EventArgs e)
		{
			// With no subscriber the click is ignored; the button, not this control, is passed on
			// as sender.
			if (CloseWebContentEvent != null)
				CloseWebContentEvent(sender, e);
		}
	}
}
