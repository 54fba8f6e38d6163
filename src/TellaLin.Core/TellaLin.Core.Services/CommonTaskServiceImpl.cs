/*
 * Exposes common-task operations as a WCF service over the project business layer. Each method
 * first evaluates the caller's authentication against a named right, returning early with the out
 * fault set if that fails. It then runs the business call through ServiceHelper.ExecuteSafeCall,
 * which logs exceptions via TechLogService and whose result becomes the out fault. Save, import
 * and lifecycle changes are also wrapped in an AuditRegion that receives the same fault. TaskDto
 * values are mapped to task stubs on the way in and back to TaskDto on the way out.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PrilaVia;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.ProjectService.Mappings;
using TellaLin.Core.Services.Resources;
using TellaLin.Core.Services.TaskService;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Projects;
using TellaLin.Enums.Core;
using TellaLin.Enums.Projects;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services;

/// <summary>
/// One instance serves every call concurrently, so each method keeps its working data in locals
/// captured by its closures rather than in fields.
/// </summary>
[ServiceBehavior(AddressFilterMode = AddressFilterMode.Any, ConcurrencyMode = ConcurrencyMode.Multiple, InstanceContextMode = InstanceContextMode.Single)]
public class CommonTaskServiceImpl : BaseServiceImpl, ICommonTaskService
{
    /// <summary>
    /// Chains to the three-argument constructor with null for every dependency.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public CommonTaskServiceImpl() : this(null, null, null)
    {
    }


    /// <summary>
    /// Only authentication, project service and tech log service are passed on; every other
    /// base-constructor argument is null.
    /// </summary>
    public CommonTaskServiceImpl(IInternalAuthentication internalAuthentication, IProjectService projectService, ITechLogService techLogService)
        : base(internalAuthentication,
            null, null, null, projectService,
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, techLogService, null, null)
    {
    }

    #region Common task management

    public void SaveCommonTasks(out TpFault fault, TpAuthentication authentication, IEnumerable<TaskDto> tasks)
    {
        // The returned connection is used by all later calls; a failed check leaves it unused and
        // returns with the fault set.
        var connection = Authentication.Evaluate(authentication, out fault, "commonTasks@manage");
        if (fault != null)
            return;

        // The audit region is opened only after authentication succeeds, so rejected calls are not
        // audited; the using declaration disposes it when the method exits.
        using var region = new AuditRegion(connection, authentication.Origin, AuditType.Activity,
            () => AuditResource.TS_SaveCommonTasks,
            () => AuditResource.TS_SaveCommonTasksHint,
            Authentication.PrincipalId, Authentication.IdentityId);

        // The fault is assigned to the region as well as the out parameter, so the audit entry can
        // record the outcome.
        region.Fault = fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(CommonTaskServiceImpl), exc), () =>
        {
            using var _ = new ProfileRegion("SaveCommonTasks");

            // The query is deferred, so each DTO is mapped to a stub only as the business layer
            // enumerates it; a null tasks argument throws here, inside the safe call.
            ProjectServiceBl.SaveCommonTasks(connection, from i in tasks select TaskStubMapping.ToTaskStub(i));
        });
    }

    public List<TaskDto> GetActiveCommonTasks(out TpFault fault, TpAuthentication authentication)
    {
        var connection = Authentication.Evaluate(authentication, out fault, "commonTasks@access");
        if (fault != null) 
            return null;

        // Stays null when the safe call reports a fault, so callers get both null and the fault.
        List<TaskDto> result = null;

        fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(CommonTaskServiceImpl), exc), () =>
        {
            using var _ = new ProfileRegion("GetActiveCommonTasks");

            var tasks = ProjectServiceBl.GetCommonTasks(connection);


           result = tasks.Select(task => task.ToTaskDto()).ToList();
        });

        return result;
    }

    public List<TaskDto> GetAllCommonTasks(out TpFault fault, TpAuthentication authentication)
    {
        var connection = Authentication.Evaluate(authentication, out fault, "commonTasks@access");
        if (fault != null)
            return null;

        List<TaskDto> result = null;

        fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(CommonTaskServiceImpl), exc), () =>
        {
            using var _ = new ProfileRegion("GetAllCommonTasks");
            var tasks = ProjectServiceBl.GetAllCommonTasks(connection);

            result = tasks.Select(task => task.ToTaskDto()).ToList();
        });

        return result;
    }

    public TaskDto LoadCommonTask(out TpFault fault, TpAuthentication authentication, Guid taskId)
    {
        var connection = Authentication.Evaluate(authentication, out fault, "commonTasks@access");
        if (fault != null)
            return null;

        TaskDto result = null;

        fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(CommonTaskServiceImpl), exc), () =>
        {
            using var _ = new ProfileRegion("LoadCommonTask");

            // A missing task leaves the result null without setting a fault.
            var task = ProjectServiceBl.LoadTask(connection, taskId);
            if (task != null)
                result = task.ToTaskDto();
        });

        return result;
    }

    public List<TaskDto> ImportTasks(out TpFault fault, TpAuthentication authentication, List<TaskDto> tasks)
    {
        var connection = Authentication.Evaluate(authentication, out fault, "commonTasks@import");
        if (fault != null)
            return null;

        // A null or empty list returns null with no fault and no audit entry, because the fault is
        // still null after a successful evaluation.
        if (tasks == null || !tasks.Any())
            return null;

        using var region = new AuditRegion(connection, authentication.Origin, AuditType.Activity,
            () => AuditResource.TS_ImportTasks,
            () => AuditResource.TS_ImportTasksHint,
            Authentication.PrincipalId, Authentication.IdentityId);
            
        List<ITask> result = null;
        region.Fault = fault = ServiceHelper.ExecuteSafeCall(
            exc => TechLogService.LogException(typeof(CommonTaskServiceImpl), exc),
            () =>
        {
            using var _ = new ProfileRegion("ImportTasks"); 

            // ToList maps every DTO before the business call runs, unlike the deferred mapping in
            // SaveCommonTasks.
            result = ProjectServiceBl.ImportCommonTasks(connection, (from c in tasks select c.ToTaskStub()).ToList());
        });

        // The null-conditional operator returns null when the import faulted and never assigned a
        // result.
        return result?.Select(c => c.ToTaskDto()).ToList();
    }

    public void SetTaskLifeCycle(out TpFault fault, TpAuthentication authentication, Guid[] taskIds, TaskLifeCycle taskLifeCycle)
    {
        // This operation is checked against the "projects@manage" right, not a commonTasks right.
        var connection = Authentication.Evaluate(authentication, out fault, "projects@manage");
        if (fault != null)
            return;

        List<ITask> tasks = null;
        fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(CommonTaskServiceImpl), exc), () =>
        {
            // Tasks are loaded first so their descriptions can go into the audit text; if loading
            // faults, the method returns before any audit region is opened.
            tasks = ProjectServiceBl.LoadTasks(connection, taskIds);
        });
        if (fault != null)
            return;

        // Resolves the display text for the lifecycle value through its UI description attribute,
        // for use in the audit entry.
        UIDescriptionAttribute.GetDisplayValue(typeof(CommonTaskServiceImpl), taskLifeCycle, out var taskLifeCycleText);


        // The audit arguments are the principal id, the lifecycle text and the task descriptions
        // joined by commas, so tasks "A" and "B" give "A, B".
        using var region = new AuditRegion(connection, authentication.Origin, AuditType.Activity, () => AuditResource.TS_SetTaskLifeCycle, () => AuditResource.TS_SetTaskLifeCycleHint,
            Authentication.PrincipalId, taskLifeCycleText, string.Join(", ", tasks.Select(p => p.Description)));

        region.Fault = fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(CommonTaskServiceImpl), exc), () =>
        {
            using var _ = new ProfileRegion("SetTaskLifeCycle");
            ProjectServiceBl.SetTaskLifeCycle(connection, taskIds, taskLifeCycle);
        });
    }

    #endregion

    /// <summary>
    /// Returns the current server date and time in UTC.
    /// </summary>
    /// <returns>Actual date and time in UTC.</returns>
    public virtual DateTime Sanity(out TpFault fault)
    {
        // No authentication is done here, and the fault is always null.
        fault = null;
        return TimeHelper.Now().ToUniversalTime();
    }
}
