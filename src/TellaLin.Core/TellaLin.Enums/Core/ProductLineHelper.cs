using System.Collections.Generic;
using System.Linq;

namespace TellaLin.Enums.Core
{
    /// <summary>
    /// Converts between product lines and the application keys of their licences (see ApplicationKeys).
    /// </summary>
    public static class ProductLineHelper
    {
        private static readonly Dictionary<ProductLine, string[]> Keys = new Dictionary<ProductLine, string[]>
        {
            { ProductLine.TellaLinPro, new[] { ApplicationKeys.TELLALIN_PRO } },
            { ProductLine.Professional, new[] { ApplicationKeys.TELLALIN_PRO } },
            { ProductLine.TellaLinOne, new[] { ApplicationKeys.TELLALIN_ONE } },
            { ProductLine.TellaLinTen, new[] { ApplicationKeys.TELLALIN_TEN } },
            { ProductLine.ProfessionalMultiUser, new[] { ApplicationKeys.TELLALIN_TEN } },
            { ProductLine.TellaLin, new[] { ApplicationKeys.TELLALIN_PRO, ApplicationKeys.TELLALIN_ONE, ApplicationKeys.TELLALIN_TEN } },
            { ProductLine.AttendanceTerminal, new[] { ApplicationKeys.TERMINAL_DIGITAL, ApplicationKeys.TERMINAL_ONLY } },
            { ProductLine.TimeWarrior, new[] { ApplicationKeys.WATCHER_DIGITAL, ApplicationKeys.WATCHER_ONLY } },
            { ProductLine.WebApp, new[] { ApplicationKeys.ONLINE_DIGITAL, ApplicationKeys.ONLINE_ONLY } },
        };

        /// <summary>
        /// The product line of the key (ProductLineUndefined for an unknown key).
        /// </summary>
        public static ProductLine ToProductLine(this string applicationKey)
        {
            return Keys.Where(k => k.Value.Length == 1 && k.Value[0] == applicationKey).Select(k => (ProductLine?)k.Key).FirstOrDefault()
                   ?? Keys.Where(k => k.Value.Contains(applicationKey)).Select(k => k.Key).DefaultIfEmpty(ProductLine.ProductLineUndefined).First();
        }

        /// <summary>
        /// The first key of the product line (null when it has none).
        /// </summary>
        public static string ToApplicationKey(this ProductLine productLine) => ToApplicationKeys(productLine).FirstOrDefault();

        public static string[] ToApplicationKeys(this ProductLine productLine) => Keys.TryGetValue(productLine, out var keys) ? keys : new string[0];
    }
}
