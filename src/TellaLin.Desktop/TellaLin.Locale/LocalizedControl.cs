using System;
using System.IO;
using System.Windows.Forms;
using PrilaVia.Utils.Localization;

namespace TellaLin.Locale
{
	/// <summary>
	/// User control whose texts come from the locale source LocalizationSource (the executable's name
	/// when none is set); they are applied when the control loads.
	/// </summary>
	public class LocalizedControl : UserControl
	{
		private string localizationSource;
		private ReadLocalization registeredReader;

		public LocalizedControl()
		{
		}

		public LocalizedControl(string localizationSource)
		{
			this.localizationSource = localizationSource;
		}

		public virtual string LocalizationSource
		{
			get { return localizationSource; }
			set { localizationSource = value; }
		}

		protected ReadLocalization Reader
		{
			get { return Localization.Singleton.GetReader(LocalizationSource ?? Path.GetFileNameWithoutExtension(Application.ExecutablePath)); }
		}

		protected override void OnLoad(EventArgs e)
		{
			if (!DesignMode)
			{
				registeredReader = Reader;
				registeredReader.Register(this);
			}
			base.OnLoad(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && registeredReader != null)
				registeredReader.DeRegister(this);
			base.Dispose(disposing);
		}
	}
}
