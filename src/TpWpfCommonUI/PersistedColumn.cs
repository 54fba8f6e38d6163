/*
 * Layout settings for one grid column. The settings are stored as the text
 * "Position|UnitType|Width|Visibility" and rebuilt by Parse, which takes the column index
 * separately.
 */
namespace TellaLin.Wpf.Common.UI
{
    public class PersistedColumn
    {
        public string Group { get; set; }
        public string Name { get; set; }
        public int Index { get; set; }
        public int Position { get; set; }
        public int Width { get; set; }
        public string Visibility { get; set; }
        public string UnitType { get; set; }

        #region Nondatabase fields

        /// <summary>
        /// Only the exact text "Visible" reads as true. Setting the property writes "Visible" or
        /// "Collapsed".
        /// </summary>
        public bool IsVisible
        {
            get => Visibility == "Visible";
            set { Visibility = value ? "Visible" : "Collapsed"; }
        }

        #endregion

        #region Object methods

        /// <summary>
        /// Compares Index, Position, Width, UnitType and Visibility; Group and Name are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            PersistedColumn persistedColumn = obj as PersistedColumn;
            if (persistedColumn != null)
            {
                return Index == persistedColumn.Index
                    && Position == persistedColumn.Position
                    && Width == persistedColumn.Width
                    && UnitType == persistedColumn.UnitType
                    && Visibility == persistedColumn.Visibility;
            }
            // Any object that is not a PersistedColumn falls back to object equality.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Index, Group and Name are left out. For example, Position 2, UnitType "Pixel", Width
            // 120 and Visibility "Visible" give "2|Pixel|120|Visible".
            return $"{Position}|{UnitType}|{Width}|{Visibility}";
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Returns null unless there are exactly four fields, so a UnitType containing '|' cannot
        /// be read back. int.Parse throws on a non-numeric Position or Width. For example,
        /// "2|Pixel|120|Visible" with index 5 gives Index 5, Position 2 and Width 120, with Group
        /// and Name left unset.
        /// </summary>
        static public PersistedColumn Parse(string value, int index)
        {
            string[] values = value.Split('|');
            if (values.Length == 4)
            {
                return new PersistedColumn()
                {
                    Index = index,
                    Position = int.Parse(values[0]),
                    UnitType = values[1],
                    Width = int.Parse(values[2]),
                    Visibility = values[3]
                };
            }
            else
            {
                return null;
            }
        }

        #endregion
    }
}
