/*
 * Carries one row of a projection that joins project fields (name, dates, customer) with
 * time-entry fields (task, description, logon time), to show a recently used project together with
 * the task and entry text last booked on it. The ProjectOntoProperty attributes tell the
 * projection which source column fills each property. Members marked Ignore are left for callers
 * or the constructor to set.
 */
using PrilaVia.Data;
using PrilaVia.Data.Projection.Attributes;
using System;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.Projects
{
	[Serializable]
	public class LastUsedProject : ILastUsedProject
	{
		#region Attributes

		[ProjectOntoProperty(typeof(Project), "Id")]
		public Guid ProjectId
		{
			get { return m_oProjectId; }
			set { m_oProjectId = value; }
		}
		private Guid m_oProjectId;
		[ProjectOntoProperty(typeof(Project), "ProjectName")]
		public string ProjectName
		{
			get { return m_sProjectName; }
			set { m_sProjectName = value; }
		}
		private string m_sProjectName;
		[ProjectOntoProperty(typeof(Project), "StartDate")]
		public DateTime StartDate { get; set; }
		[ProjectOntoProperty(typeof(Project), "EndDate")]
		public DateTime EndDate { get; set; }
		[ProjectOntoProperty(typeof(TimeEntry), "TaskId")]
		public Guid TaskId
		{
			get { return m_oTaskId; }
			set { m_oTaskId = value; }
		}
		private Guid m_oTaskId;
		[Ignore]
		public TimeEntryType Usage { get; set; }
		/// <summary>
		/// Usage itself is ignored by the projection, so it is filled here: the setter converts the
		/// stored string key through TimeEntryHelper, and the getter converts Usage back into a
		/// string.
		/// </summary>
		[ProjectOntoProperty(typeof(TimeEntry), "__specialKey")]
		public string __specialKey
		{
			get
			{ return TimeEntryHelper.ToTimeEntryUsage(Usage); }
			set
			{ Usage = TimeEntryHelper.ToTimeEntryType(value); }
		}
		[Ignore]
		public string TaskNameId { get; set; }
		[Ignore]
		public string TaskDescription { get; set; }
		[ProjectOntoProperty(typeof(TimeEntry), "Description")]
		public string Description
		{
			get { return m_sDescription; }
			set { m_sDescription = value; }
		}
		private string m_sDescription;
		/// <summary>
		/// LastUsed is filled from the time entry's LogonTime column.
		/// </summary>
		[ProjectOntoProperty(typeof(TimeEntry), "LogonTime")]
		public DateTime LastUsed
		{
			get { return m_oLastUsed; }
			set { m_oLastUsed = value; }
		}
		private DateTime m_oLastUsed;
		[ProjectOntoProperty(typeof(Project), "CustomerId")]
		public Guid CustomerId { get; set; }


        #endregion

        #region ctors

		public LastUsedProject()
		{
		}

		/// <summary>
		/// Fills the project, task and description fields. StartDate, EndDate, LastUsed, Usage and
		/// CustomerId keep their default values.
		/// </summary>
		public LastUsedProject(Guid projectId, string projectName, Guid taskId, string taskNameId, string taskDescription, string entryDescription)
		{
			ProjectId = projectId;
			ProjectName = projectName;
			Description = entryDescription;
			TaskId = taskId;
			TaskNameId = taskNameId;
			TaskDescription = taskDescription;
		}

		#endregion
	}
}
