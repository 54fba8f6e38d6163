/*
 * WCF contract for reading and writing groups of settings in Load and Save pairs, where each Save
 * takes the same DTO type its Load returns. Every operation reports errors through an out TpFault,
 * and all operations except Sanity take the caller's TpAuthentication. The Load methods take no
 * key besides the authentication, except LoadUserSalaryExportDto, which takes user ids. Every Save
 * returns void, so the out fault is the only sign of success or failure.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ConfigurationService.Dto;

namespace TellaLin.Core.Services.ConfigurationService
{
    [ServiceContract]
    public interface IConfigurationService
    {
        [OperationContract]
        CostCenterDto LoadCostCenterSettings(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        void SaveCostCenterSettings(out TpFault fault, TpAuthentication authentication, CostCenterDto costCenter);

        /// <summary>
        /// This pair uses GlobalSalaryExportDto; per-user salary export data uses
        /// UserSalaryExportDto in the list-based pair further down.
        /// </summary>
        [OperationContract]
        GlobalSalaryExportDto LoadDatevExportSettings(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        void SaveDatevExportSettings(out TpFault fault, TpAuthentication authentication, GlobalSalaryExportDto datevExport);

        [OperationContract]
        CalculationInternalsDto LoadCalculationInternals(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        void SaveCalculationInternals(out TpFault fault, TpAuthentication authentication, CalculationInternalsDto calculationInternals);

        [OperationContract]
        UserSettingsDto LoadUserSettings(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        void SaveUserSettings(out TpFault fault, TpAuthentication authentication, UserSettingsDto userSettings);

        /// <summary>
        /// Takes a list of user Guids as its key and returns a list of DTOs rather than a single
        /// settings object.
        /// </summary>
        [OperationContract]
        List<UserSalaryExportDto> LoadUserSalaryExportDto(out TpFault fault, TpAuthentication authentication, List<Guid> userIds);

        /// <summary>
        /// Saves a list of per-user DTOs in one call and, unlike the load, takes no separate list
        /// of user ids.
        /// </summary>
        [OperationContract]
        void SaveUserSalaryExportDto(out TpFault fault, TpAuthentication authentication, List<UserSalaryExportDto> salaryExportDtos);

        [OperationContract]
        AutomatedMailsDto LoadMailSettings(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        void SaveMailSettings(out TpFault fault, TpAuthentication authentication, AutomatedMailsDto mailSettings);

        [OperationContract]
        DocumentStoreConfigurationDto LoadDocumentStoreConfiguration(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        void SaveDocumentStoreConfiguration(out TpFault fault, TpAuthentication authentication, DocumentStoreConfigurationDto configuration);

        [OperationContract]
        VisualSettingsDto LoadVisualSettings(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        void SaveVisualSettings(out TpFault fault, TpAuthentication authentication, VisualSettingsDto visualSettings);

        [OperationContract]
        RetroactiveProjectAssignmentDto LoadRetroactiveProjectAssignment(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        void SaveRetroactiveProjectAssignment(out TpFault fault, TpAuthentication authentication, RetroactiveProjectAssignmentDto retroactiveProjectAssignment);

        /// <summary>
        /// Sanity check for service availability
        /// </summary>
        /// <returns>Server date time</returns>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
    }
}
