/*
 * Flat row for exporting and importing project-user links. Project and SaveAsName identify project
 * and user by name, so an exported row can be imported again. CustomerName and CustomerRefNr are
 * read from the loaded customer on export.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ProjectService.Dto
{
    [Serializable]
    [DataContract]
    public class ProjectUserRelationDto
    {
        [DataMember]
        public double? ChargingJourneyTime { get; set; }

        [DataMember]
        public Guid? CustomerId { get; set; }

        [DataMember]
        public string CustomerName { get; set; }

        [DataMember]
        public string CustomerRefNr { get; set; }

        [DataMember]
        public double? MaxWorkingTime { get; set; }

        [DataMember]
        public double? PricePerHour { get; set; }

        [DataMember]
        public string Project { get; set; }

        [DataMember]
        public string SaveAsName { get; set; }

        /// <summary>
        /// Stays at the enum's default when the user of an exported relation cannot be loaded.
        /// </summary>
        [DataMember]
        public UserRights UserRights { get; set; }
    }
}
