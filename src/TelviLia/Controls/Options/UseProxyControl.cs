/*
 * Edits the proxy settings: the use flag, host, port, user, password and domain. OnLoad loads the
 * settings from the provider, copies them into the fields and then initializes the control state
 * extender. OnOk writes the fields back and saves them. It is skipped when no settings were
 * loaded. Toggling the checkbox calls OnRefresh, which refreshes the extender.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ServiceModel;

using TellaLin.Business.Client;
using TellaLin.CommonDialogs.Core;
using TellaLin.UIDataModel.Settings;
using TellaLin.Utils;


namespace TellaLin.TelviLia.Controls.Options
{
	/// <summary>
	/// OptionControl for the proxy settings
	/// </summary>
	[DesignTimeVisible(true)]
   [ToolboxItem(true)]
   public partial class UseProxyControl :  OptionControl
	{
      // --- instance -----------------------------------------------------------
      private IRegProxySettings regProxySettings;
	   
      
      /// <summary>
      /// Default Constructor
      /// </summary>
		public UseProxyControl()
		{
			InitializeComponent();
		}

      /// <summary>
      /// Runs on every CheckedChanged of the proxy checkbox.
      /// </summary>
      private void OnRefresh(object sender, EventArgs e)
      {
         controlState.Refresh();
      }

      private void OnLoad(object sender, EventArgs e)
      {
         if (DesignMode)
            return;

         regProxySettings = ClientFactory.TelviLiaProvider.LoadRegProxySettings();

         chkProxySettings.Checked = regProxySettings.UseProxySettings;
         txtHost.Text = regProxySettings.ProxyHost;
         // The port mask "9999" accepts at most four digits.
         txtPort.Text = regProxySettings.ProxyPort.ToString();
         txtUser.Text = regProxySettings.User;
         txtPassword.Text = regProxySettings.Password;
         txtDomain.Text = regProxySettings.Domain;

         // Runs last, after every field holds the loaded values.
         controlState.Initialize( this );
      }

      private void OnOk()
      {
         // The settings are null when OnLoad has not run or returned early in design mode. In that
         // case there is nothing to save.
         if (DesignMode || regProxySettings == null)
            return;

         try
         {
            regProxySettings.UseProxySettings = chkProxySettings.Checked;
            regProxySettings.ProxyHost = txtHost.Text;
            // An empty port gives empty Text, and int.Parse then throws FormatException. The catch
            // shows that error and the save is not reached. The flag and host set above remain on
            // the object.
            regProxySettings.ProxyPort = int.Parse(txtPort.Text);
            regProxySettings.User = txtUser.Text;
            regProxySettings.Password = txtPassword.Text;
            regProxySettings.Domain = txtDomain.Text;

            ClientFactory.TelviLiaProvider.SaveRegProxySettings(regProxySettings);
         }
         catch ( Exception exception)
         {
            ApplicationHelper.ShowException( this, null, exception );
         }
      }

      /// <summary>
      /// Reports only the checkbox state; sender is not used.
      /// </summary>
      public bool UseProxySettings( object sender )
      {
         return chkProxySettings.Checked;
      }
   }
}
