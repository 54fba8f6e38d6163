/*
 * Lets the user choose a standard report for printing and whether to ask before closing, using a
 * client settings object loaded once in the constructor. OnLoad fills the combo box with report
 * names from the provider and selects the one whose key matches the stored standard report. OnOk
 * is wired to the OK event in the designer: it maps the chosen name back to a report, copies the
 * checkbox, and saves the settings. Both handlers return at once in design mode.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ServiceModel;

using TellaLin.Business.Client;
using TellaLin.CommonDialogs.Core;
 using TellaLin.UIDataModel.Reports;
using TellaLin.UIDataModel.Settings;
using TellaLin.Utils;
using TellaLin.Xtras;


namespace TellaLin.TelviLia.Controls.Options
{
	/// <summary>
	/// OptionControl for ClientSettings
	/// </summary>
	[DesignTimeVisible(true)]
   [ToolboxItem(true)]
   public partial class ClientSettingsControl :  OptionControl
	{
      private readonly IRegTpClientSettings clientSettings;
	   /// <summary>
	   /// Filled by OnLoad and read by OnOk, which uses it to turn the displayed name back into a
	   /// report key.
	   /// </summary>
	   private List<ReportElement> reports;
      
      /// <summary>
      /// ClientSettingsControl
      /// </summary>
      public ClientSettingsControl()
		{
			InitializeComponent();
         clientSettings = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();
		}


      private void OnLoad(object sender, EventArgs e)
      {
         if (DesignMode)
            return;

         // checkBox
         chkAskUserOnClose.Checked = clientSettings.AskOnClose;

         // Stays empty when no report key matches, so the combo box then shows no selection.
         string standardReport = string.Empty;
         cboReports.Items.Clear();
		   reports = ClientFactory.TelviLiaProvider.SearchReports();
		   foreach (ReportElement report in reports)
		   {
		      string name = TellaLin.Reports.ReportsFactory.GetReportName(report);
		      cboReports.Items.Add( name );
            // If several reports share the stored key, the last one in the list wins.
            if ( report.Key == clientSettings.StandardReport )
               standardReport = name;
		   }

         // The combo box is sorted, so item indices don't follow the order of the reports list.
         // Setting Text selects the item by its name instead.
         cboReports.Text = standardReport;
      }

      private void OnOk()
      {
         if (DesignMode)
            return;

         try
         {
            // combo-box
            ReportElement rep = reports.Find(element => TellaLin.Reports.ReportsFactory.GetReportName(element) == cboReports.Text);
            if (rep != null)
               clientSettings.StandardReport = rep.Key;

            // checkBox
            clientSettings.AskOnClose = chkAskUserOnClose.Checked;

            // saving
            ClientFactory.TelviLiaProvider.SaveRegTpClientSettings(clientSettings);
         }
         catch ( Exception exception)
         {
            // A failure in the lookup or in saving is shown to the user instead of being rethrown.
            ApplicationHelper.ShowException( this, null, exception );
         }
      }


   }
}
