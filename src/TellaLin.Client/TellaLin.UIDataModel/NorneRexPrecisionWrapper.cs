/*
 * Exposes the Precision setting of a NorneRexSettings object as four boolean options in a form
 * suited to data binding, plus the rounding step in minutes. Each getter compares against the one
 * stored Precision value, so at most one option reads true at a time. The setters act only on
 * true. The IEditableObject methods forward to the settings object's own BeginEdit, CancelEdit and
 * EndEdit, so edit transactions are handled there.
 */
using TellaLin.Dao.Settings;
using TellaLin.Dao.Enums;
using System.ComponentModel;

namespace TellaLin.UIDataModel.Databinding
{
    public class NorneRexPrecisionWrapper : IEditableObject
    {
        private NorneRexSettings settings = null;

        public NorneRexPrecisionWrapper(NorneRexSettings settingsParameter)
        {
            this.settings = settingsParameter;
        }

        public bool IsRoundToSecond
        {
            get { return this.settings.Precision == TpPrecision.Second; }
            set
            {
                // Writing false is ignored, so setting IsRoundToSecond to false while it is true
                // leaves Precision at Second until another option is set to true.
                if (value)
                {
                    this.settings.Precision = TpPrecision.Second;
                }
            }
        }

        public bool IsRoundToMinute
        {
            get { return this.settings.Precision == TpPrecision.Minute; }
            set 
            {
                if (value)
                {
                    this.settings.Precision = TpPrecision.Minute;
                }
             }
        }

        public bool IsRoundToQuarter
        {
            get { return this.settings.Precision == TpPrecision.Quarter; }
            set
            {
                if (value)
                {
                    this.settings.Precision = TpPrecision.Quarter;
                }
            }
        }

        public bool IsRoundToUserDefinedValue
        {
            get { return this.settings.Precision == TpPrecision.UserDefined; }
            set
            {
                if (value)
                {
                    this.settings.Precision = TpPrecision.UserDefined;
                }
            }
        }

        /// <summary>
        /// This value is read and written regardless of which precision option is selected, and no
        /// range check happens here.
        /// </summary>
        public int RoundPrecision
        {
            get { return this.settings.RoundPrecisionInMinutes; }
            set { this.settings.RoundPrecisionInMinutes = value; }
        }

        #region IEditableObject Members

        public void BeginEdit()
        {
            settings.BeginEdit();
        }

        public void CancelEdit()
        {
            settings.CancelEdit();
        }

        public void EndEdit()
        {
            settings.EndEdit();
        }
        #endregion
    }
}
