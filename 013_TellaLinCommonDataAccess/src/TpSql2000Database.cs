#region
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PrilaVia.Data;
using PrilaVia.Data.Internal;
using PrilaVia.Data.SqlServer;
using PrilaVia.Utils.IoC;
using TellaLin.Common.DataAccess.Helper;
#endregion
namespace TellaLin.Common.DataAccess
{

    public class TpSql2000Database : Sql2000Persister, ITpDatabase
    {

        #region GetLatestVersion

        /// <summary>
        /// Получить текущую версию модуля
        /// </summary>
        /// <param name="moduleKey"></param>
        /// <returns></returns>
        public string GetLatestVersion(string moduleKey)
        {
            return AuditTrailHelper.GetLatestVersion(this, moduleKey);
        }

        #endregion

        #region Properties

        #region ServerVersion

        public string ServerVersion
        {
            get
            {
                // Returns an empty string rather than failing when no connection exists; assumes
                // the connection is a SqlConnection.
                return Connection == null ? string.Empty : ((SqlConnection)Connection).ServerVersion;
            }
        }

        #endregion //ServerVersion

        #endregion //Properties

        #region Methods

        #region ToString

        public override string ToString()
        {
            // Falls back to a fixed label when there is no connection.
            return Connection != null ? ((SqlConnection)Connection).DataSource : "Sql Server";
        }

        #endregion //ToString

        #endregion //Methods

        #region ITpDatabase

        /// <summary>
        /// ИД пользователя под которым выполняется транзакция - системный юзер(браузерный движок), или юзер от лица которого работает приложение
        /// </summary>
        public Guid CurrentUserId { get; set; }

        /// <summary>
        /// Преопределяем константу использования в sqlToPrepare, чтобы не делать обработку if-ами
        /// </summary>
        /// <param name="sqlToPrepare"></param>
        /// <returns></returns>
        public string PrepareSql(string sqlToPrepare)
        {
            // Replaces every "Date()" token with today's date at midnight: the day count from the
            // zero date, added back to zero, drops the time part.
            return sqlToPrepare.Replace("Date()", "DATEADD(day, DATEDIFF(day, 0, Getdate()), 0)");
        }

        /// <summary>
        /// Заполняет поля аудита текущим пользователем и выполняет обновление
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="fields"></param>
        /// <param name="fieldTemplates"></param>
        public override void Update(string tableName, PersistentProperties fields, Dictionary<string, FieldDescription> fieldTemplates)
        {
            //AuditTrail
            AuditTrailHelper.Update(CurrentUserId, fields.FieldProperties);
            // Audit fields are filled before the base update so they are written with the same
            // statement.
            base.Update(tableName, fields, fieldTemplates);
        }

        public override object Insert(string tableName, PersistentProperties fields, Dictionary<string, FieldDescription> fieldTemplates)
        {
            //AuditTrail
            AuditTrailHelper.Insert(CurrentUserId, fields.FieldProperties);
            // Audit fields are filled first so the inserted row already carries the current user.
            return base.Insert(tableName, fields, fieldTemplates);
        }

        /// <summary>
        /// Нам нужно поменять сам способ добавления параметей - имя параметра начинается с @
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="numberOfParameter"></param>
        /// <param name="value"></param>
        /// <param name="metaInfo"></param>
        /// <returns></returns>
        public override IDbDataParameter AddParameter(IDataParameterCollection parameters, ref int numberOfParameter, object value, PropertyMetaInfo metaInfo)
        {
            var dbType = TypeMapper.ConvertValueToDbType(value);
            // value.GetType() requires a non-null value; the SQL type comes from the runtime type
            // and the property meta info.
            var sqlDbType = (SqlDbType)TypeMapper.GetEnumForDatabase(value.GetType(), metaInfo);
            // Parameter names are "@p" plus a two-digit index, so the first is @p00 and the tenth
            // is @p09; from 100 on the name grows to three digits.
            var newParameter = new SqlParameter("@p" + numberOfParameter.ToString("00"), sqlDbType);
            
            newParameter.Value = dbType;
            parameters.Add(newParameter);
            // The counter is passed by ref, so the caller's next parameter gets the following
            // number.
            numberOfParameter++;

            return newParameter;
        }

        /// <summary>
        /// Если команда начинается с @, этот символ убирается, а исключение при выполнении
        /// записывается в технический лог и возвращается 0
        /// </summary>
        /// <param name="command"></param>
        /// <param name="nonQuery"></param>
        /// <returns></returns>
        protected override object ExecuteSecureDbCall(IDbCommand command, bool nonQuery)
        {
            // Commands whose text starts with "@" are marked as failure-tolerant: the marker is
            // stripped before execution, and any exception is logged and turned into a result of 0
            // instead of propagating.
            if (command.CommandText.StartsWith("@"))
            {
                command.CommandText = command.CommandText.Substring(1);

                object result;
                try
                {
                    result = base.ExecuteSecureDbCall(command, nonQuery);
                }
                catch (Exception ex)
                {
                    IoC.TechLogService.LogException(GetType(), ex);
                    result = 0;
                }
                return result;
            }
            // Unmarked commands run unchanged, so their exceptions still reach the caller.
            return base.ExecuteSecureDbCall(command, nonQuery);
        }

        #endregion //ITpDatabase

    }

}
