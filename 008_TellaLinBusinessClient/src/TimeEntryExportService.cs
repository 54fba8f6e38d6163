/*
 * Turns one TimeEntry into a row of text cells, one cell per requested TimeSheetColumn, in the
 * order given; it serves as BaseExportService's ExportToLine override. Dates and clock times use
 * the current culture's short formats. Durations are formatted by TimeHelper for the chosen
 * ViewingSystem, and the weekday and paid flag are localized through Reader.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Helper;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Interfaces;
using TellaLin.Interfaces.DataAccess;
using TellaLin.Registry;
using TellaLin.UIDataModel;

namespace TellaLin.Business.Client
{
	public class TimeEntryExportService : BaseExportService<TimeSheetColumn, TimeEntry>, ITimeEntryExportService
	{
		public override List<string> ExportToLine(List<TimeSheetColumn> teColumns, TimeEntry te, ViewingSystem viewingSystem)
		{
			List<string> texts = new List<string>();

			foreach (TimeSheetColumn col in teColumns)
			{
				// A column not handled below adds no cell, and the row is then shorter than
				// teColumns.
				switch (col)
				{
					case TimeSheetColumn.LogonDate:
						texts.Add(te.LogonTime.Date.ToShortDateString());
						break;

					case TimeSheetColumn.WeekDay:
						texts.Add(Reader.GetRegisteredString(this, te.LogonTime.Date.DayOfWeek));
						break;

					case TimeSheetColumn.Sold:
						texts.Add(te.IsPaid ? Reader.GetRegisteredString(this, TimeSheetResources.Paid) : Reader.GetRegisteredString(this, TimeSheetResources.NotPaid));
						break;

					case TimeSheetColumn.Description:
						texts.Add(te.Description);
						break;

					case TimeSheetColumn.Project:
						texts.Add(te.ProjectName);
						break;

					case TimeSheetColumn.LogonTime:
						// Only usages ordered before UsageType.Leave show clock times. Leave and
						// later usages get a single space, so the cell still exists.
						if (te.Usage < UsageType.Leave)
						{
							texts.Add(te.LogonTime.ToShortTimeString());
						}
						else
						{
							texts.Add(" ");
						}
						break;

					case TimeSheetColumn.LogoffTime:
						if (te.Usage < UsageType.Leave)
						{
							texts.Add(te.LogoffTime.ToShortTimeString());
						}
						else
						{
							texts.Add(" ");
						}
						break;

					case TimeSheetColumn.WorkTime:
						texts.Add(TimeHelper.ToString(te.WorkTime100, viewingSystem));
						break;

					case TimeSheetColumn.BreakTime:
						texts.Add(TimeHelper.ToString(te.BreakTime100, viewingSystem));
						break;

					case TimeSheetColumn.LeaveTime:
						texts.Add(TimeHelper.ToString(te.Leave100, viewingSystem));
						break;

					case TimeSheetColumn.Overtime:
						texts.Add(TimeHelper.ToString(te.TakenOvertime100, viewingSystem));
						break;

					case TimeSheetColumn.Sickness:
						texts.Add(TimeHelper.ToString(te.Sick100, viewingSystem));
						break;

					case TimeSheetColumn.DrivingTime:
						texts.Add(TimeHelper.ToString(te.DrivingTime100, viewingSystem));
						break;
				}
			}

			return texts;
		}

		/// <summary>
		/// Keys that Reader looks up to get the localized paid and not-paid texts for the Sold
		/// column.
		/// </summary>
		private enum TimeSheetResources
		{
			Paid,
			NotPaid,			
		}
	}
}
