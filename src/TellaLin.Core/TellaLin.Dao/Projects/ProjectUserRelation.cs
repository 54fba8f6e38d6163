using PrilaVia.Data;
using System;
using System.ComponentModel;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Users;
using User = TellaLin.Dao.Users.User;
using TellaLin.Enums.Projects;

namespace TellaLin.Dao.Projects
{
    /// <summary>
    /// Table for user-project relation
    /// </summary>
    [Serializable]
    [Table("TP_PROJECTUSER")]
    public class ProjectUserRelation : AuditEntity, IProjectUserRelation
    {
        /// <summary>
        /// Both ProjectId and UserId carry this key, so the mapper builds one composite unique
        /// constraint: a user can relate to a given project at most once. Changing the value on
        /// only one of them splits it into two single-column constraints.
        /// </summary>
        private const int UNIQUE_KEY = 10;

        /// <summary>
        /// id of the project where the users have a relation with
        /// </summary>
        [ForeignKey(typeof(Project), "Id", DeleteCascade.True)]
        [Unique(UNIQUE_KEY)]
        [PropertyName("PROJECTID")]
        public Guid ProjectId { get; set; }

        public const string PropProjectId = nameof(ProjectId);


        /// <summary>
        /// id of the user which has a relation to a project
        /// </summary>
        [ForeignKey(typeof(User), "Id", DeleteCascade.True)]
        [Unique(UNIQUE_KEY)]
        [PropertyName("USERID")]
        public Guid UserId { get; set; }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        [VirtualLink(typeof(User), "UserName", "Id", "UserId")]
        public string UserName { get; set; }


        /// <summary>
        /// Gets or sets the is allowed to use the project.
        /// </summary>
        [PropertyName("ALLOWED")]
        public bool? IsAllowedToUseProject { get; set; }

        /// <summary>
        /// Gets or sets the price per hour.
        /// </summary>
        [PropertyName("PRICE_PER_HOUR")]
        public double? PricePerHour { get; set; }

        /// <summary>
        /// Gets or sets the maximum working time.
        /// </summary>
        [PropertyName("MAX_WORKING_TIME")]
        public double? MaxWorkingTime { get; set; }

        /// <summary>
        /// Gets or sets the CustomerId
        /// </summary>
        [PropertyName("CUSTOMER")]
        [ForeignKey(typeof(Customer), "Id", DeleteCascade.True)]
        public Guid? CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the percentage of the driving time change when on the journey. If null or factor 1, time is normally charged.
        /// </summary>
        [PropertyName("PERCENT_DRIVINGTIME")]
        public double? ChargingJourneyTime { get; set; }

        /// <summary>
        /// Backing field so the setter can normalise values; an unset instance holds the enum's
        /// default until assigned.
        /// </summary>
        private ProjectMemberType memberType;

        /// <summary>
        /// Gets or sets the member type.
        /// </summary>
        [PropertyName("MEMBERTYPE")]
        [Required]
        [DefaultValue(ProjectMemberType.Member)]
        public ProjectMemberType MemberType
        {
            get 
            {
                return this.memberType;
            }
            set
            {
                // None is never stored; it is turned into Member, so a reader of MemberType sees
                // None only when the property was never set.
                if (value == ProjectMemberType.None)
                {
                    value = ProjectMemberType.Member;
                }

                this.memberType = value;
            }
        }

        /// <summary>
        /// Gets or sets the start date of the user-project relation, if this date is outside of application days it is NOT bookable.
        /// </summary>
        [PropertyName("STARTDATE")]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Gets or sets the end date of the user-project relation, if this date is outside of application days it is NOT bookable.
        /// </summary>
        [PropertyName("ENDDATE")]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Creates the new object.
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            // The mapper uses this factory to create instances when materialising rows, so each
            // subclass must return its own type.
            return new ProjectUserRelation();
        }

        /// <summary>
        /// Audit entries show the linked user name, which comes from a virtual link and may be null
        /// when the link has not been loaded.
        /// </summary>
        public string ToAuditString()
        {
            return this.UserName;
        }
    }  // End of class ProjectUserRelation
}
