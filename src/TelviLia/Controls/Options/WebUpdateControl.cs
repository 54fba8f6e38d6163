/*
 * Edits the web update check settings: whether checking is on, which kind of check, and the number
 * of days between checks. It also shows the date of the last check. OnLoad fills the combo box,
 * loads the settings from the web update service and copies them into the controls before
 * initializing the state extender. OnOk copies them back and saves. Toggling the checkbox
 * refreshes the extender. Two public predicates report the checkbox state and whether a last check
 * date is present.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ServiceModel;

using TellaLin.Business.Client;
using TellaLin.CommonDialogs.Core;
using TellaLin.UIDataModel.WebUpdate;
using TellaLin.Utils;
using TellaLin.Dao.Core;


namespace TellaLin.TelviLia.Controls.Options
{
   /// <summary>
   /// OptionControl for WebUpDateSettings
   /// </summary>
   [DesignTimeVisible(true)]
   [ToolboxItem(true)]
   public partial class WebUpdateControl : OptionControl
   {
      // --- instance -----------------------------------------------------------
      private IRegWebUpdate regWebUpdate;
      

      /// <summary>
      /// Default Constructor
      /// </summary>
      public WebUpdateControl()
      {
         InitializeComponent();
      }

      private void OnRefresh(object sender, EventArgs e)
      {
         controlState.Refresh();
      }

      private void OnLoad(object sender, EventArgs e)
      {
         if (DesignMode)
            return;

         // The index mapping in OnLoad and OnOk requires these items to be added in the enum's
         // numeric order, starting at 1.
         chkCheckFor.Items.Clear();
         chkCheckFor.Items.Add( Reader.GetRegisteredString( this, WebUpdateCheckEnum.First )  );
         chkCheckFor.Items.Add( Reader.GetRegisteredString( this, WebUpdateCheckEnum.All )  );
         chkCheckFor.Items.Add( Reader.GetRegisteredString( this, WebUpdateCheckEnum.Last )  );

         regWebUpdate = ClientFactory.WebUpdateService.LoadWebUpdateSettings();
         
         chkWebUpdateCheck.Checked = regWebUpdate.IsWebUpdateCheckActive;
         // Example: a stored value of 3 gives index 2, the third item. A value outside 1 to 3
         // makes SelectedIndex throw.
         chkCheckFor.SelectedIndex = (int)regWebUpdate.WebUpdateCheckEnum - 1;
         // The designer leaves the NumericUpDown defaults of 0 to 100. A stored value outside that
         // range throws.
         numTimeSpan.Value = regWebUpdate.TimeSpanInDaysBetweenCheck;
         // The designer text holds a {0} placeholder, which is replaced here with the short date
         // of the last check.
         lblLastUpdate.Text = string.Format(lblLastUpdate.Text, regWebUpdate.LastWebUpdateCheck.ToShortDateString());

         controlState.Initialize( this );
      }

      private void OnOk()
      {
         if (DesignMode || regWebUpdate == null)
            return;

         try
         {
            regWebUpdate.IsWebUpdateCheckActive = chkWebUpdateCheck.Checked;
            // This reverses the OnLoad mapping, so index 0 is stored as 1. With no selection,
            // index -1 is stored as 0.
            regWebUpdate.WebUpdateCheckEnum = (WebUpdateCheckEnum)chkCheckFor.SelectedIndex + 1;
            // Decimal.ToInt32 truncates. With the default of zero decimal places, the value is
            // already whole.
            regWebUpdate.TimeSpanInDaysBetweenCheck = Decimal.ToInt32(numTimeSpan.Value);

            ClientFactory.WebUpdateService.SaveWebUpdateSettings( regWebUpdate );
         }
         catch (Exception exception)
         {
            ApplicationHelper.ShowException( this, null, exception );
         }
      }

      public bool IsUpdateCheckEnabled( object sender )
      {
         return chkWebUpdateCheck.Checked;
      }
      /// <summary>
      /// Returns false before OnLoad has loaded settings, or when TypeHelper.IsEmpty reports the
      /// stored date as empty.
      /// </summary>
      public bool IsLastUpdateVisible( object sender )
      {
         return regWebUpdate != null  &&  !TypeHelper.IsEmpty( regWebUpdate.LastWebUpdateCheck);
      }
   }
}
