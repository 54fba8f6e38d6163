using System;

namespace TellaLin.Dao.Enums
{
    /// <summary>
    /// Summary description for TpPrecision.
    /// </summary>
    [Serializable()]
    public enum TpPrecision
    {
        /// <summary>
        /// Zero is Undefined, so a default value means no precision chosen.
        /// </summary>
        Undefined = 0,
        Second,
        Minute,
        Quarter,
		UserDefined
    }
}
