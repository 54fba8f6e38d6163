/*
 * Criteria for the project searches, sent together with the paging fields it inherits and turned
 * into the business search by ToProjectSearch.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.Projects;

namespace TellaLin.Core.Services.ProjectService.Dto
{
    [Serializable]
    [DataContract]
    public class ProjectSearchDto : PagingContextDto
    {
        [DataMember]
        public bool EnrichWithTasks { get; set; }

        /// <summary>
        /// When set, Search loads the customers of all found projects in one call and attaches each
        /// project's customer.
        /// </summary>
        [DataMember]
        public bool EnrichWithUserDefinedCustomer { get; set; }

        [DataMember]
        public string GenericSearch { get; set; }

        [DataMember]
        public bool InTimeFrame { get; set; }

        [DataMember]
        public bool IncludeParentProjects { get; set; }

        [DataMember]
        public Guid ParentProjectId { get; set; }

        [DataMember]
        public string ProjectCode { get; set; }

        [DataMember]
        public List<Guid> ProjectIds { get; set; }

        /// <summary>
        /// SearchActiveProjects overwrites this with Active on the caller's own object before
        /// searching.
        /// </summary>
        [DataMember]
        public ProjectLifeCycle ProjectLifeCycle { get; set; }

        [DataMember]
        public string ProjectName { get; set; }

        [DataMember]
        public bool SortByUsingFrequency { get; set; }

        [DataMember]
        public List<Guid> TaskIds { get; set; }
    }
}
