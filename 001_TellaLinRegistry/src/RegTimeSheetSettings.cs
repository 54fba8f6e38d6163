/*
 * Persists the per-column layout of the time sheet in the "TimeSheet" section. For each
 * TimeSheetColumn value it keeps visibility, display index and width under keys built from the
 * column's enum name. The default constructor loads them. The other constructor wraps a given
 * columns object without reading, so Save then stores that object's settings.
 */
using System;
using TellaLin.UIDataModel;

namespace TellaLin.Registry{
    /// <summary>
    /// Provides some properties for the registry access for the TimeSheet
    /// </summary>
    public class RegTimeSheetSettings : RegistryBase{
        #region  DataMember
        private readonly TimeSheetColumns columns = new TimeSheetColumns();
        #endregion

        /// <summary>
        /// Ctor - cals constructor of RegistryBase with its own specific valuekey.
        /// Then the procedure reads default registry settings.
        /// </summary>
        public RegTimeSheetSettings()
            : base("TimeSheet"){
            ReadEntries();
        }

        /// <summary>
        /// Alternative Ctor for copying all settings.
        /// </summary>
        /// <param name="columnsParameter"></param>
        public RegTimeSheetSettings(TimeSheetColumns columnsParameter)
            : base("TimeSheet"){
            columns = columnsParameter;
        }

        public TimeSheetColumns Columns{
            get { return columns; }
        }

        private void ReadEntries(){
            foreach (TimeSheetColumn col in Enum.GetValues(typeof (TimeSheetColumn))){
                // Keys are the enum name plus a suffix; a member named Date, for example, gives
                // "Date_Visible". The defaults are visible, a display index equal to the column's
                // numeric enum value, and width 0.
                columns.Visibility[col] = GetBoolean(col + "_Visible", true);
                columns.DisplayIndex[col] = GetInteger(col + "_Index", (int)col);
                columns.Width[col] = GetInteger(col + "_Width", 0);
            }
        }

        public void Save(){
            // Writes the same keys that ReadEntries reads, one group per enum value.
            foreach (TimeSheetColumn col in Enum.GetValues(typeof (TimeSheetColumn))){
                SetBoolean(col + "_Visible", columns.Visibility[col]);
                SetInteger(col + "_Index", columns.DisplayIndex[col]);
                SetInteger(col + "_Width", columns.Width[col]);
            }

        }
    }
}
