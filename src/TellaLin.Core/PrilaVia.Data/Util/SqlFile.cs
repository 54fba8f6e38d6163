// PrilaVia.Data SQL script file: runs the statements of a script through a persister.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PrilaVia.Data.Exceptions;

namespace PrilaVia.Data.Util
{
    /// <summary>Decides whether a script goes on after a failed statement.</summary>
    public delegate void SqlScriptError(string sql, SqlCoreException exception, out bool continueExecution);

    /// <summary>
    /// A script file of statements, each ending with a semicolon at the end of a line or followed by a line holding only GO.
    /// Lines starting with -- are comments.
    /// </summary>
    public class SqlFile : IDisposable
    {
        private readonly string fileName;

        public SqlFile(string fileName)
        {
            this.fileName = fileName;
        }

        public IEnumerable<string> Statements
        {
            get
            {
                var statement = new StringBuilder();
                foreach (var line in File.ReadAllLines(fileName, Encoding.UTF8))
                {
                    var text = line.Trim();
                    if (text.StartsWith("--")) continue;
                    var end = text.Equals("GO", StringComparison.OrdinalIgnoreCase) || text.EndsWith(";");
                    if (!text.Equals("GO", StringComparison.OrdinalIgnoreCase)) statement.AppendLine(text.EndsWith(";") ? line.TrimEnd().TrimEnd(';') : line);
                    if (!end || statement.ToString().Trim().Length == 0) continue;
                    yield return statement.ToString().Trim();
                    statement.Clear();
                }
                if (statement.ToString().Trim().Length > 0) yield return statement.ToString().Trim();
            }
        }

        /// <summary>Runs each statement; a failing one goes to <paramref name="onError"/>, which decides whether the script goes on.</summary>
        public void ExecuteScript(INativePersister persister, SqlScriptError onError)
        {
            foreach (var sql in Statements)
            {
                try
                {
                    persister.Execute(sql);
                }
                catch (SqlCoreException ex)
                {
                    var continueExecution = false;
                    onError?.Invoke(sql, ex, out continueExecution);
                    if (!continueExecution) throw;
                }
            }
        }

        public void Dispose() { }
    }
}
