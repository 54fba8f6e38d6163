/*
 * WCF contract for reading and changing work models and their per-day data. Every operation except
 * Sanity takes the caller's authentication and reports errors through the out TpFault.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.WorkModelService.Dto;

namespace TellaLin.Core.Services.WorkModelService
{
    [ServiceContract]
    public interface IWorkModelService
    {
        /// <summary>
        /// Returns one WorkdayDto per day between startDate and endDate.
        /// </summary>
        [OperationContract]
        List<WorkdayDto> GetWorkDayModels(out TpFault fault, TpAuthentication authentication, DateTime startDate, DateTime endDate);

        [OperationContract]
        WorkModelDto GetWorkModel(out TpFault fault, TpAuthentication authentication, DateTime date);

        [OperationContract]
        List<WorkModelDto> GetWorkModels(out TpFault fault, TpAuthentication authentication);

        /// <summary>
        /// Saves a whole list of models in one call, while AddWorkModel adds a single model.
        /// </summary>
        [OperationContract]
        void SaveWorkModels(out TpFault fault, TpAuthentication authentication, List<WorkModelDto> workModelsDto);

        [OperationContract]
        void AddWorkModel(out TpFault fault, TpAuthentication authentication, WorkModelDto workModel);

        [OperationContract]
        void SetGlobalCoreTimes(out TpFault fault, TpAuthentication authentication, CoreTimeDto coreTime);

        /// <summary>
        /// Takes no authentication and only returns a time value.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
    }
}
