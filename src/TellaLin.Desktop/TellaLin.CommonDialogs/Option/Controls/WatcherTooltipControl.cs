/*
 * Edits tool tip options through four radio buttons and two numeric boxes, all bound to a
 * NorneRexToolTipWrapper built around the settings at load. OnCheckState enables the seconds box
 * and its labels only for show-on-click, and the opacity box only for show-always. It runs on each
 * radio change and once at load. OnOk commits pending edits.
 */
using System;
using System.Windows.Forms;
using TellaLin.CommonDialogs.Core;
using TellaLin.Dao.Settings;
using TellaLin.UIDataModel.Databinding;

namespace TellaLin.CommonDialogs.Option.Controls
{
	public partial class WatcherTooltipControl : OptionControl
	{
	    private readonly INorneRexSettings settings;

		public WatcherTooltipControl()
            : base("TpCommonDialogs")
        {
	        InitializeComponent();			
		}

        public WatcherTooltipControl(INorneRexSettings settingsParameter, bool remoteConnection)
            : base("TpCommonDialogs")
        {
            InitializeComponent();
            settings = settingsParameter;
            if (remoteConnection)
            {
                // On a remote connection the show-always option cannot be chosen.
                chkToolTip_3.Enabled = false;
            }
        }
        
        private void OnLoad(object sender, EventArgs e)
        {
            if (settings != null)
            {
                // The explicit cast needs the concrete NorneRexSettings; any other
                // INorneRexSettings implementation throws InvalidCastException here.
                watcherBinding.DataSource = new NorneRexToolTipWrapper((NorneRexSettings)settings);
            }
            
            OnCheckState(sender, e);
        }

        private void OnCheckState(object sender, EventArgs e)
        {
            lblDisappear.Enabled = lblSeconds.Enabled = txtShowTipTimeSpan.Enabled = chkToolTip_2.Checked;
            txtOpaquenes.Enabled = lblOpaqunes.Enabled = chkToolTip_3.Checked;

        }
        
        private void OnOk()
        {
            watcherBinding.EndEdit();            
        }
    }
}
