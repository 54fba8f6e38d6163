/*
 * Converts SQL Server statements with plain regular expressions and string replacements, applied
 * in a fixed order. Each dialect method ends with Limit, which turns a leading TOP n into a LIMIT
 * n at the end of the statement. Bracketed names are only rewritten for MariaDB.
 */
using System.Text.RegularExpressions;

namespace TellaLin.Business.DatabaseHelper
{
    /// <summary>
    /// Rewrites the storages' native SQL Server statements (PrepareSql) for MariaDB and SQLite:
    /// [bracketed] names, GETDATE(), SELECT TOP n, and DELETE alias FROM ... JOIN (SQLite has no
    /// joined DELETE, so it becomes DELETE ... WHERE Id IN (SELECT ...)).
    /// </summary>
    internal static class NativeSql
    {
        /// <summary>
        /// For example, "DELETE t FROM Foo t JOIN Bar b ON ..." gives alias t, table Foo and the
        /// rest " JOIN Bar b ON ...".
        /// </summary>
        private static readonly Regex JoinedDelete = new Regex(@"^\s*DELETE\s+(?<alias>\w+)\s+FROM\s+(?<table>\w+)\s+\k<alias>\b(?<rest>.*)$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Top = new Regex(@"\bSELECT\s+TOP\s+(?<n>\d+)\s+", RegexOptions.IgnoreCase);
        private static readonly Regex DaysBack = new Regex(@"GETDATE\(\)\s*-\s*(?<days>@\w+)", RegexOptions.IgnoreCase);

        public static string ForMariaDb(string sql)
        {
            sql = Regex.Replace(sql, @"\[(\w+)\]", "`$1`");
            // Must run before the plain GETDATE() replacement below, which would otherwise turn
            // the call into NOW() and the day pattern would no longer match.
            sql = DaysBack.Replace(sql, "DATE_SUB(NOW(), INTERVAL ${days} DAY)");
            sql = Regex.Replace(sql, @"GETDATE\(\)", "NOW()", RegexOptions.IgnoreCase);
            // Case-sensitive: only the exact spelling "Date()" is rewritten.
            sql = sql.Replace("Date()", "CURDATE()");
            return Limit(sql);
        }

        public static string ForSqlite(string sql)
        {
            var m = JoinedDelete.Match(sql);
            if (m.Success)
                sql = "DELETE FROM " + m.Groups["table"].Value + " WHERE Id IN (SELECT " + m.Groups["alias"].Value + ".Id FROM "
                      + m.Groups["table"].Value + " " + m.Groups["alias"].Value + m.Groups["rest"].Value + ")";
            // With @d this gives datetime('now', '-' || @d || ' days'), so the day count stays a
            // parameter.
            sql = DaysBack.Replace(sql, "datetime('now', '-' || ${days} || ' days')");
            sql = Regex.Replace(sql, @"GETDATE\(\)", "datetime('now')", RegexOptions.IgnoreCase);
            sql = sql.Replace("Date()", "date('now')");
            return Limit(sql);
        }

        private static string Limit(string sql)
        {
            var m = Top.Match(sql);
            if (!m.Success) return sql;
            // Only the first TOP is removed: "SELECT TOP 5 * FROM T;" becomes "SELECT * FROM T
            // LIMIT 5", with the trailing semicolon dropped so the LIMIT can follow.
            return Top.Replace(sql, "SELECT ", 1).TrimEnd().TrimEnd(';') + " LIMIT " + m.Groups["n"].Value;
        }
    }
}
