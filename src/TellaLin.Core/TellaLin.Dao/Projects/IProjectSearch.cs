/*
 * Describes a paged project query with free-text, name and code filters, a user, explicit project
 * and task id lists, a life cycle, a parent project and an extra ICondition. Its flags ask for
 * tasks, user relations or user-defined customers to be loaded with each project, and they also
 * control parent project inclusion, time-frame filtering and sorting by use frequency.
 */
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Dao.Core;
using TellaLin.Dao.OrderConditions;
using TellaLin.Dao.SearchCriterias;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Projects;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Projects
{
    /// <summary>
    /// Contract of ProjectSearch.
    /// </summary>
    public interface IProjectSearch : IPagingContext
    {
        string GenericSearch { get; set; }
        string ProjectName { get; set; }
        Guid UserId { get; set; }
        /// <summary>
        /// Distinct has no setter, so its value comes from the implementation rather than from the
        /// caller.
        /// </summary>
        bool Distinct { get; }
        bool InTimeFrame { get; set; }
        bool EnrichWithTasks { get; set; }
        bool EnrichWithUserRelations { get; set; }
        List<Guid> ProjectIds { get; set; }
        ProjectLifeCycle ProjectLifeCycle { get; set; }
        Guid? ParentProjectId { get; set; }
        bool EnrichWithUserDefinedCustomer { get; set; }
        List<Guid> TaskIds { get; set; }
        string ProjectCode { get; set; }
        bool IncludeParentProjects { get; set; }
        bool SortByUsingFrequency { get; set; }
        ICondition FilterProjectsCondition { get; set; }
    }
}
