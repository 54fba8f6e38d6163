/*
 * Maps one row of the TP_PROJECTS table to a project entity with its booking, accounting,
 * rounding, traffic-light and life-cycle settings, plus a one-to-many link to its user relations.
 * Several setters normalize input before it is stored: the name is trimmed, the state description
 * is cut to its column length and the project code is upper-cased. Members marked Ignore, such as
 * ProjectOwner, TaskList and SortContent, are not mapped to columns and are filled by callers.
 * Both date fields use DateTime.MinValue as the not-set marker that IsProjectTimeLimited checks.
 */
using PrilaVia.Data;
using PrilaVia.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Core;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Reporting;
using TellaLin.Enums.Projects;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Projects
{
	[Serializable, Table("TP_PROJECTS"), WeakReferenced, StaticData]
	public class Project : AuditEntity, IProject, IAuditEntity, IEntity, IAuditDisplay
	{
		public const string DEFAULT_PROJECT = "NN";

		#region attributes

		/// <summary>
		/// Returns a new, empty Project rather than a copy of this one.
		/// </summary>
		public override IValueObject CreateNewObject()
		{
			return new Project();
		}

		#region projection

		[OneToMany(typeof(ProjectUserRelation), "ProjectId")]
		public List<ProjectUserRelation> UserRelations { get; set; }
		/// <summary>
		/// Exposes the relations through the interface type. The getter casts the list into a new
		/// list of IProjectUserRelation, and the setter turns the interface list back into
		/// ProjectUserRelation items with ObjectHelper.CloneCollection. Null stays null in both
		/// directions.
		/// </summary>
		List<IProjectUserRelation> IProject.UserRelations
		{
			get { return UserRelations?.Cast<IProjectUserRelation>().ToList(); }
			set { UserRelations = value != null ? ObjectHelper.CloneCollection<ProjectUserRelation, IProjectUserRelation>(value) : null; }
		}

		#endregion

		#region Properties

		[PropertyName("MAX_WORKING_TIME")]
		public double? MaxWorkingTime { get; set; }

		[PropertyName("EXCEEDABLE"), DefaultValue(true)]
		public bool IsMaxWorkingTimeExceedable { get; set; }

		/// <summary>
		/// has no server value ! use Id instead
		/// </summary>
		[Ignore]
		public Guid ProjectId
		{
			get { return Id; }
			set { Id = value; }
		}

		[PropertyName("PARENT_ID")]
		[ForeignKey(typeof(Project), "Id")]
		public Guid ParentProjectId { get; set; }

		[PropertyName("PROJECT_OWNER")]
		[ForeignKey(typeof(User), "Id")]
		public Guid ProjectOwnerId { get; set; }

		[Ignore]
		public ICoreUser ProjectOwner { get; set; }

		[PropertyName("CURRENCY_STR")]
		public string Currency { get; set; }

		[PropertyName("PRICE_PER_HOUR")]
		public double PricePerHour { get; set; }

		[PropertyName("VAT")]
		public double Vat { get; set; }

		[PropertyName("PROJECT"), Unique, Required]
		public string ProjectName
		{
			get { return m_sProjectName; }
			// A null or empty name is stored as an empty string, and any other name is trimmed, so
			// "  Alpha " is stored as "Alpha".
			set { m_sProjectName = string.IsNullOrEmpty(value) ? string.Empty : value.Trim(); }
		}
		private string m_sProjectName;

		[PropertyName("DESCRIPTION")]
		public string ProjectDescription { get; set; }

		[Ignore]
		public bool IsProjectTimeLimited
		{
			// A project counts as time-limited only when both dates differ from DateTime.MinValue,
			// which is their initial value. A project with only a start date returns false.
			get { return !StartDate.Equals(DateTime.MinValue) && !EndDate.Equals(DateTime.MinValue); }
		}

		[PropertyName("CUSTOMER")]
		[ForeignKey(typeof(Customer), "Id")]
		public Guid CustomerId { get; set; }

		#region Charging Info

		[PropertyName("PERCENT_DRIVINGTIME")]
		public double? ChargingJourneyTime { get; set; }

		#endregion

		[PropertyName("COLOR")]
		public long TextColor { get; set; } = -16777216L;
		[PropertyName("BACK_COLOR")]
		public long BackgroundColor { get; set; } = -1L;
		[PropertyName("STARTDATE")]
		public DateTime StartDate { get; set; } = DateTime.MinValue;
		[PropertyName("ENDDATE")]
		public DateTime EndDate { get; set; } = DateTime.MinValue;

		[PropertyName("MANUAL_STATE"), DefaultValue(ProjectState.Undefined)]
		public ProjectState ManualProjectState { get; set; }

		[PropertyName("STATE_DESC"), PropertyLength(255)]
		public string ProjectStateDescription
		{
			get { return projectStateDescriptionBacking; }
			set
			{
				projectStateDescriptionBacking = value;
				// Cuts the value to its first 255 characters to match the column length. A
				// 300-character text keeps characters 0 to 254, and null or empty values are
				// stored unchanged.
				if (!string.IsNullOrEmpty(projectStateDescriptionBacking) && projectStateDescriptionBacking.Length > 255)
				{
					projectStateDescriptionBacking = projectStateDescriptionBacking.Substring(0, 255);
				}
			}
		}
		private string projectStateDescriptionBacking;

		[PropertyName("DELETED")]
		public bool IsProjectDeleted { get; set; }

		[PropertyName("DONT_INHERIT_CT")]
		public bool DontInheritCommonTasks { get; set; }

		[PropertyName("ORDER_BASED")]
		public bool IsOrderBased { get; set; }

		[PropertyName("ACCOUNT"), PropertyLength(64)]
		public string Account { get; set; }

		[PropertyName("COST_CENTER"), PropertyLength(64)]
		public string CostCenter { get; set; }

		[PropertyName("ORDER_TYPE"), DefaultValue(OrderType.Project)]
		public OrderType OrderType { get; set; }

		[PropertyName("ORDER_NR"), PropertyLength(64)]
		public string ContractId { get; set; }

		[PropertyName("SERVICE_PROVISION"), PropertyLength(255)]
		public string PlaceOfServiceProvision { get; set; }

		[PropertyName("PRECISION_IN_MINUTES"), DefaultValue(1), Required]
		public int RoundPrecisionInMinutes { get; set; }

		[PropertyName("ROUNDING"), DefaultValue(Rounding.AwayFromZero), Required]
		public Rounding Rounding { get; set; }

		[PropertyName("YELLOW_LIGHT"), DefaultValue(1D), Required]
		public double YellowTrafficLight { get; set; }

		[PropertyName("RED_LIGHT"), DefaultValue(2D), Required]
		public double RedTrafficLight { get; set; }

		[PropertyName("LIFE_CYCLE"), DefaultValue(ProjectLifeCycle.Running), Required]
		public ProjectLifeCycle ProjectLifeCycle { get; set; }

		[PropertyName("AVAILIBILITY"), DefaultValue(ProjectAvailability.ForAllUsers), Required]
		public ProjectAvailability ProjectAvailability { get; set; }

		[PropertyName("FURTHER_ACCOUNTING_DETAILS"), PropertyLength(4000)]
		public string FurtherAccountingDetails { get; set; }

		[PropertyName("INT_CODE"), PropertyLength(32)]
		public string ProjectCode
		{
			// Empty or whitespace-only codes read back as null, so callers never see a blank code.
			get { return !string.IsNullOrWhiteSpace(projectCode) ? projectCode : null; }
			// Codes are stored upper-cased with invariant culture, so "ab12" becomes "AB12". Null
			// stays null.
			set { projectCode = value?.ToUpperInvariant(); }
		}
		private string projectCode;

		[PropertyName("BOOKING_TYPE"), DefaultValue(BookingType.TimeProject)]
		public BookingType BookingType { get; set; }

		[PropertyName("DEFAULT_TASK")]
		public Guid? DefaultTaskId { get; set; }

		[PropertyName("DESCRIPTION_MANDATORY"), DefaultValue(null)]
		public bool? IsDescriptionMandatory { get; set; }

		[PropertyName("SHOW_ACCOUNTING"), DefaultValue(null)]
		public bool? ShowAccountingDetails { get; set; }

		[Ignore]
		public string SortContent { get; set; }

		[Ignore]
		public List<ITask> TaskList { get; set; } = new List<ITask>();

		[PropertyName("IS_TASK_MANDATORY"), DefaultValue(false)]
		public bool IsTaskMandatory { get; set; }

		[PropertyName("PROJECT_TIMES_APPROVAL"), DefaultValue(null)]
		public bool? HasProjectTimesApproval { get; set; }

		#endregion

		#endregion

		#region Methods

		/// <summary>
		/// Delegates to the GetProjectDisplayName extension, so the audit text is the project's
		/// display name.
		/// </summary>
		public string ToAuditString()
		{
			return this.GetProjectDisplayName();
		}

		#endregion
	}
}
