/*
 * Persists time-sheet grid layout, meaning each column's visibility, display index and width, plus
 * sort column and direction, in the "TimeSheet" section. Keys are the column's enum name followed
 * by _Visible, _Index or _Width. The parameterless constructor loads stored values over defaults.
 * The other takes the caller's values without reading, ready for Save.
 */
using System;
using System.Collections.Generic;
using TellaLin.UIDataModel.Grids;

namespace TellaLin.Business.Client.Registry
{
	class RegTimeSheetSettings : RegistryBase
	{
		private readonly TimeSheetColumns columns = new TimeSheetColumns();

		/// <summary>Gets the columns.</summary>
		public TimeSheetColumns Columns
		{
			get { return columns; }
		}

		/// <summary>Gets or sets the sort column.</summary>
		public TimeSheetColumn SortColumn
		{
			get; set;
		}

		/// <summary>Gets or sets the sort order.</summary>
		public int SortOrder
		{
			get; set;
		}

		/// <summary>
		/// Width used when a column has no stored width. ReadEntries looks up every enum value
		/// here, so each TimeSheetColumn value needs an entry or the indexer throws
		/// KeyNotFoundException.
		/// </summary>
		private readonly Dictionary<TimeSheetColumn, int> defaultSizes = new Dictionary<TimeSheetColumn, int>
		{
			{TimeSheetColumn.Date, 80},
			{TimeSheetColumn.Day, 36},
			{TimeSheetColumn.TaskId, 50},
			{TimeSheetColumn.ProjectDisplayName, 200},
			{TimeSheetColumn.Start, 120},
			{TimeSheetColumn.End, 120},
			{TimeSheetColumn.Worktime, 120},
			{TimeSheetColumn.Task, 160},
			{TimeSheetColumn.IsOnSite, 160},
			{TimeSheetColumn.Project, 160},
			{TimeSheetColumn.Paid, 60},
			{TimeSheetColumn.TaskDescription, 60},
			{TimeSheetColumn.LogonGeoAddress, 60},
			{TimeSheetColumn.LogoffGeoAddress, 60},
			{TimeSheetColumn.CutTime, 60},
			{TimeSheetColumn.Break, 60},
			{TimeSheetColumn.Overtime, 60},
			{TimeSheetColumn.Sick, 60},
			{TimeSheetColumn.LogoffOrigin, 60},
			{TimeSheetColumn.Journey, 60},
			{TimeSheetColumn.Leave, 120},
			{TimeSheetColumn.OnCallService, 60},
			{TimeSheetColumn.CustomerName, 60},
			{TimeSheetColumn.CustomerRefNr, 60},
			{TimeSheetColumn.IsImportant, 60},
			{TimeSheetColumn.IsNotInvoiced, 60},
			{TimeSheetColumn.ProjectDescription, 120},
			{TimeSheetColumn.LogonOrigin, 60},
			{TimeSheetColumn.Description, 120},
			{TimeSheetColumn.Created, 100},
			{TimeSheetColumn.CreatedBy, 100},
			{TimeSheetColumn.LastUpdate, 100},
			{TimeSheetColumn.LastUpdateBy, 100}
		};

		public RegTimeSheetSettings() : base("TimeSheet")
		{
			ReadEntries();
		}

		public RegTimeSheetSettings(TimeSheetColumns columnsParameter, TimeSheetColumn sortColumn, int sortOrder)
			: base("TimeSheet")
		{
			// Replaces the readonly default instance, which is allowed only in a constructor;
			// nothing is read, so Save writes exactly the values given.
			columns = columnsParameter;
			SortColumn = sortColumn;
			SortOrder = sortOrder;
		}

		private void ReadEntries()
		{
			foreach (TimeSheetColumn timeSheetColumn in Enum.GetValues(typeof(TimeSheetColumn)))
			{
				// Every column is visible by default except ProjectDisplayName, Created and
				// CreatedBy, and its default display index is its enum number.
				var visVal = timeSheetColumn != TimeSheetColumn.ProjectDisplayName
							 && timeSheetColumn != TimeSheetColumn.Created
							 && timeSheetColumn != TimeSheetColumn.CreatedBy;
				columns.Visibility[timeSheetColumn] = GetBoolean(timeSheetColumn + "_Visible", visVal);
				columns.DisplayIndex[timeSheetColumn] = GetInteger(timeSheetColumn + "_Index", (int)timeSheetColumn);
				columns.Width[timeSheetColumn] = GetInteger(timeSheetColumn + "_Width", defaultSizes[timeSheetColumn]);
			}

			TimeSheetColumn tsc;
			// Parsing ignores case; an unknown stored name falls back to Date.
			if (!Enum.TryParse(GetString("SortColumn", TimeSheetColumn.Date.ToString()), true, out tsc))
				tsc = TimeSheetColumn.Date;
			SortColumn = tsc;
			// Any stored value other than "asc", in any case, means descending, -1.
			SortOrder = GetString("SortOrder", "asc").ToLowerInvariant() == "asc" ? 1 : -1;
		}

		public void Save()
		{
			foreach (TimeSheetColumn timeSheetColumn in Enum.GetValues(typeof(TimeSheetColumn)))
			{
				SetBoolean(timeSheetColumn + "_Visible", columns.Visibility[timeSheetColumn]);
				SetInteger(timeSheetColumn + "_Index", columns.DisplayIndex[timeSheetColumn]);
				SetInteger(timeSheetColumn + "_Width", columns.Width[timeSheetColumn]);
			}
			SetString("SortColumn", SortColumn.ToString());
			// Only 1 is saved as "asc"; any other SortOrder, 0 included, is saved as "desc" and
			// reads back as -1.
			SetString("SortOrder", SortOrder == 1 ? "asc" : "desc");
		}
	}
}
