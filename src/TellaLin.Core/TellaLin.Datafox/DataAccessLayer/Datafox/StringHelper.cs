namespace TellaLin.Datafox.DataAccessLayer.Datafox
{
    /// <summary>
    /// Text helpers for the fixed-width fields of the device tables.
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// Cuts <paramref name="value"/> to at most <paramref name="length"/> characters; null becomes empty.
        /// </summary>
        public static string Limit(string value, int length) => PrilaVia.Utils.StringHelper.Limit(value ?? string.Empty, length);
    }
}
