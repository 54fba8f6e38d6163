using System;

namespace TellaLin.Dao.Enums
{
    /// <summary>
    /// Summary description for TpToolTip.
    /// </summary>
    [Serializable()]
    public enum TpToolTip
    {
        /// <summary>
        /// Undefined is the default value, distinct from DontShow.
        /// </summary>
        Undefined,
        DontShow,
        ShowOnClick,
        ShowOnMouseOver,
        ShowAlways
    }
}
