using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Internal;
using PrilaVia.Utils.Logging;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Common.DataAccess
{
    /// <summary>
    /// Builds the internal codes (column INT_CODE, at most 32 characters) of projects, tasks, profiles
    /// and customers: the module key, an underscore and the letters and digits of a name, made unique in
    /// its table by a number. The standard code lists have no such column and no rows to fill.
    /// </summary>
    public class InternalCodeFactory : DataAccessBase
    {
        public enum CodeTable
        {
            Administration,
            Planning,
            Timetrack,
            Countries,
            TpDays,
            TpSetting,
            TpTemplates,
            DatafoxInputCode,
            DatafoxTaskNumberType,
            Project,
            Task,
            TpUser,
            User,
            Customer
        }

        private const int CODE_LENGTH = 32;

        private static readonly Dictionary<CodeTable, string> Tables = new Dictionary<CodeTable, string>
        {
            { CodeTable.Project, "TP_PROJECTS" },
            { CodeTable.Task, "TP_TASKS" },
            { CodeTable.TpUser, "TP_ANWENDER" },
            { CodeTable.User, "TP_ANWENDER" },
            { CodeTable.Customer, "TP_CUSTOMERS" }
        };

        public InternalCodeFactory(string moduleKey, ITechLogService logService)
            : base(moduleKey, logService)
        {
        }

        /// <summary>
        /// A code for the given name that no row of the table holds yet.
        /// </summary>
        public string CreateUniqueCode(ITellaLinConnection connection, string name, CodeTable codeTable)
        {
            string baseCode = ModuleKey + "_" + new string((name ?? string.Empty).Where(char.IsLetterOrDigit).ToArray()).ToUpperInvariant();
            using (var mapper = CreateMapper(connection))
            {
                for (int number = 0; ; number++)
                {
                    string suffix = number == 0 ? string.Empty : number.ToString();
                    string code = baseCode.Substring(0, Math.Min(baseCode.Length, CODE_LENGTH - suffix.Length)) + suffix;
                    if (!Tables.TryGetValue(codeTable, out string table) || CountCode(mapper.Persister, table, code) == 0)
                        return code;
                }
            }
        }

        /// <summary>
        /// Gives every row of the table without a code its code; tables without codes are left alone.
        /// </summary>
        public void CreateInternalCodes(ITellaLinConnection connection, CodeTable codeTable)
        {
            if (!Tables.TryGetValue(codeTable, out string table))
                return;
            using (var mapper = CreateMapper(connection))
            {
                DataTable rows = mapper.Persister.FillTable("SELECT ID FROM " + table + " WHERE INT_CODE IS NULL");
                foreach (DataRow row in rows.Rows)
                    mapper.Persister.ExecuteWithParameter("UPDATE " + table + " SET INT_CODE = @p01 WHERE ID = @p02",
                        CreateUniqueCode(connection, row[0].ToString(), codeTable), row[0]);
            }
        }

        private static int CountCode(IPersister persister, string table, string code)
        {
            using (var command = persister.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM " + table + " WHERE INT_CODE = @p01";
                int number = 1;
                persister.AddParameter(command.Parameters, ref number, code, null);
                return Convert.ToInt32(persister.ExecuteScalar(command));
            }
        }
    }
}
