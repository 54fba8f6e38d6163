/*
 * Migrates a database from version 5.7 to 5.80 by running a per-database-type pre-script, then
 * giving every task of a project that has a background color its own shade of that color.
 * BeginUpdate records the version and opens a logical transaction that CommitUpdate commits.
 * InternalUpdate reads each task with its position in its project and writes back a lightened
 * color, and it logs any exception instead of rethrowing it.
 */
using System;
using System.Data;
using System.Drawing;
using PrilaVia.Data;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Business.UpdateHelper;

namespace TellaLin.Business.Updates
{
    public class UpdateTo580 : DatabaseUpdate
    {
        #region SQL Statements

        /// <summary>
        /// Returns only tasks of projects whose BACK_COLOR is not -1, with the project's task count
        /// and each task's 1-based rank by task id.
        /// </summary>
        private const string SELECT_TASK_TO_UPDATE = @"select 
  p.id as ProjectId, 
  t.id as TaskId, 
  Count(*) OVER(PARTITION BY p.id) as TaskCount, 
  ROW_NUMBER() OVER(
    PARTITION BY p.id 
    ORDER BY 
      t.id
  ) as TaskNr, 
  p.BACK_COLOR as BackColor 
from 
  TP_PROJECTS p 
  inner join TP_TASKS t on p.id = t.PROJECTID 
group by 
  p.id, 
  t.id, 
  p.BACK_COLOR 
having 
  p.BACK_COLOR <> -1";

        private const string UPDATE_TASK = @"update TP_TASKS set BACKGROUND_COLOR = @p01 where ID = @p02";

        #endregion
        /// <summary>
        /// Returns SQL script for the creation of new tables
        /// </summary>
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return "update580." + dbType.ToString() + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        /// <summary>
        /// Only a database at exactly version 5.7 qualifies.
        /// </summary>
        protected override bool CanVersionUpdated(double version)
        {
            return version == 5.7;
        }

        /// <summary>
        /// Adds one progress step for the task-color pass that InternalUpdate counts with
        /// currentStep++.
        /// </summary>
        public override int UpdateSteps => base.UpdateSteps + 1;

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
            try
            {
                currentStep++;
                using (ObjectMapper mapper = CreateMapper(connection))
                {
                    ITpDatabase persister = (ITpDatabase)mapper.Persister;

                    DataTable tasks = persister.FillTable(SELECT_TASK_TO_UPDATE);
                    if (tasks != null)
                    {
                        DataRowCollection rows = tasks.Rows;
                        if (rows != null && rows.Count > 0)
                        {
                            PublishInformation(this, StringHelper.Translate("{{en:Updates background color for }{de:Hintergrundfarbe für }}")
                                + tasks.Rows.Count.ToString()
                                + " " + StringHelper.Translate("{{en:tasks}{de:Tätigkeiten aktualisieren}}"), currentStep);

                            foreach (DataRow task in tasks.Rows)
                            {
                                Guid taskId = (Guid)task["TaskId"];
                                int taskCount = (int)task["TaskCount"];
                                // TaskNr runs from 1 to TaskCount, so the fraction below is above
                                // 0 and reaches 1 for the project's last task.
                                long taskNr = (long)task["TaskNr"];
                                // With 4 tasks and red 100, task 1 gets amount 0.25, so red
                                // becomes 100 + (int)(155 × 0.25) = 138, while task 4 gets amount
                                // 1 and ends as white.
                                Color color = LightColor(Color.FromArgb((int)(long)(task["BackColor"])), ((float)taskNr / (float)taskCount));

                                object[] parameters = new object[] { color.ToArgb(), taskId };
                                // The statement is prepared again for every row, and its
                                // parameters follow @p01 then @p02.
                                string cmd = persister.PrepareSql(UPDATE_TASK);
                                persister.ExecuteWithParameter(cmd, parameters);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                IoC.TechLogService.LogError(typeof(UpdateTo580), new object[] { ex.Message });
            }
        }

        /// <summary>
        /// Moves each RGB channel toward 255 by the clamped fraction and keeps alpha as it is, so
        /// amount 0 leaves the color unchanged.
        /// </summary>
        private static Color LightColor(Color color, float amount)
        {
            float fAmount = Math.Max(0, Math.Min(1, amount));
            int r = color.R + (int)((255 - color.R) * fAmount);
            int g = color.G + (int)((255 - color.G) * fAmount);
            int b = color.B + (int)((255 - color.B) * fAmount);

            return Color.FromArgb(color.A, r, g, b);
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "5.80");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
