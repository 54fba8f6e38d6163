/*
 * Lets the user turn project quick selection on and set its day count (1 to 90), both bound
 * through watcherBinding to the INorneRexSettings object given to the constructor. OnLoad points
 * the binding at that object and syncs the day box's enabled state. OnOk, subscribed to OnOkEvent,
 * commits pending edits back to the object.
 */
using System;
using System.Windows.Forms;
using TellaLin.CommonDialogs.Core;
using TellaLin.Dao.Settings;

namespace TellaLin.CommonDialogs.Option.Controls
{
    public partial class WatcherHandlingControl : OptionControl
    {
        private readonly INorneRexSettings settings;

        public WatcherHandlingControl()
            : base("TpCommonDialogs")
        {
            InitializeComponent();            
        }

        public WatcherHandlingControl(INorneRexSettings settingsParameter)
            : base("TpCommonDialogs")
        {
            InitializeComponent();                         
            settings = settingsParameter;
        }
        
        private void OnStateChange(object sender, EventArgs e)
        {
            txtProjectQuickSelection.Enabled = chkProjectQuickSelection.Checked;
        }
        
        private void OnLoad(object sender, EventArgs e)
        {
            // With the parameterless constructor, settings is null, so the binding keeps its
            // design-time type source and OnOk commits nothing.
            if (settings != null)
            {
                watcherBinding.DataSource = settings;
            }
                        
            // Runs once at load so the day box matches the bound checkbox even if CheckedChanged
            // did not fire.
            OnStateChange(sender, e);
        }
        
        private void OnOk()
        {
            if (settings != null)
            {
                watcherBinding.EndEdit();          
            }
        }
    }
}
