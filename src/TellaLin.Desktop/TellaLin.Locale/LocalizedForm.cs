using System;
using System.IO;
using System.Windows.Forms;
using PrilaVia.Utils.Localization;

namespace TellaLin.Locale
{
	/// <summary>
	/// Form whose texts come from the locale source LocalizationSource (the executable's name when
	/// none is set); they are applied when the form loads.
	/// </summary>
	public class LocalizedForm : Form
	{
		private string localizationSource;
		private ReadLocalization registeredReader;

		public LocalizedForm()
		{
		}

		public LocalizedForm(string localizationSource)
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
