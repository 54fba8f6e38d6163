using System;
using TellaLin.Common.DataAccess;
using PrilaVia.Data;

namespace TellaLin.Dao.Projects
{
    /// <summary>
    /// Represents the table that stores, how often a project is booked.
    /// </summary>
    [Serializable]
    public class ProjectUsingFrequency : Entity, IProjectUsingFrequency
    {
        /// <summary>
        /// Gets or sets the id of the project this entry refers to.
        /// </summary>
        /// <value>The project id.</value>
        [PropertyName("PROJECT_ID")]
        public Guid ProjectId { get; set; }

        /// <summary>
        /// Gets or sets the frequency with which the project is booked.
        /// </summary>
        /// <value>The frequency.</value>
        [PropertyName("FREQUENCY")]
        public int Frequency { get; set; }

        /// <summary>
        /// Creates a new ProjectUsingFrequency object.
        /// </summary>
        /// <returns>the project using frequency object.</returns>
        public override IValueObject CreateNewObject()
        {
            // Frequency is a plain int defaulting to 0 on a new object, so an entry created but
            // never counted reads as zero bookings.
            return new ProjectUsingFrequency();
        }
    }
}
