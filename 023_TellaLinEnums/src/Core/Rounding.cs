namespace TellaLin.Enums.Core
{
    /// <summary>
    ///     Defines how a time value may be rounded.
    /// </summary>
    public enum Rounding
    {
        /// <summary>
        ///     Not rounded.
        /// </summary>
        NotRounded,

        /// <summary>
        ///     Rounded always.
        /// </summary>
        Rounded,

        /// <summary>
        ///     Round up.
        /// </summary>
        RoundUp,

        /// <summary>
        ///     Round down.
        /// </summary>
        RoundDown
    }
}
