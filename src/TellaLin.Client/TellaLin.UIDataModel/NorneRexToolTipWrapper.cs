/*
 * Exposes the ToolTip mode of a NorneRexSettings object as four boolean options, plus how many
 * seconds a tooltip stays visible and its opaqueness percentage. All reads and writes go straight
 * to the settings object. Each mode getter compares against the single stored ToolTip value, so at
 * most one reads true. A mode setter changes the mode only when given true. The IEditableObject
 * methods forward to the settings object's own edit handling.
 */
using TellaLin.Dao.Settings;
using TellaLin.Dao.Enums;
using System.ComponentModel;

namespace TellaLin.UIDataModel.Databinding
{
    public class NorneRexToolTipWrapper : IEditableObject
    {
        private NorneRexSettings settings = null;

        public NorneRexToolTipWrapper(NorneRexSettings settingsParameter)
        {
            this.settings = settingsParameter;
        }

        public bool DontShow
        {
            get { return this.settings.ToolTip == TpToolTip.DontShow; }
            set {
                // False is ignored, so clearing the currently selected mode leaves ToolTip
                // unchanged until another mode is set to true.
                if (value)
                {
                    this.settings.ToolTip = TpToolTip.DontShow;
                }
             }
        }

        public bool ShowOnClick
        {
            get { return this.settings.ToolTip == TpToolTip.ShowOnClick; }
            set {
                if (value)
                {
                    this.settings.ToolTip = TpToolTip.ShowOnClick;
                }
             }
        }

        public bool ShowOnMouseOver
        {
            get { return this.settings.ToolTip == TpToolTip.ShowOnMouseOver; }
            set {
                if (value)
                {
                    this.settings.ToolTip = TpToolTip.ShowOnMouseOver;
                }
             }
        }

        public bool ShowAlways
        {
            get { return this.settings.ToolTip == TpToolTip.ShowAlways; }
            set {
                if (value)
                {
                    this.settings.ToolTip = TpToolTip.ShowAlways;
                }
             }
        }

        /// <summary>
        /// Both numeric properties pass values through unchecked, so any limit on seconds or
        /// percent must come from the settings object.
        /// </summary>
        public int ToolTipVisibleInSeconds
        {
            get { return this.settings.ToolTipVisibleInSeconds; }
            set { this.settings.ToolTipVisibleInSeconds = value; }
        }

        public int OpaquenesInProcent
        {
            get { return this.settings.OpaquenesInPercent; }
            set { this.settings.OpaquenesInPercent = value; }
        }

        #region IEditableObject Members

        public void BeginEdit()
        {
            settings.BeginEdit();
        }

        public void EndEdit()
        {
            settings.EndEdit();
        }

        public void CancelEdit()
        {
            settings.CancelEdit();
        }
        #endregion

    }
}
