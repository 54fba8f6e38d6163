/*
 * WCF contract for custom field definitions and their stored values, scoped by a SourceData kind
 * and, for values, by source item ids. Every operation reports errors through an out TpFault, and
 * all operations except Sanity take the caller's TpAuthentication.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Enums.CustomFields;

namespace TellaLin.Core.Services.CustomFieldService
{
    [ServiceContract]
    public interface ICustomFieldService
    {
        /// <summary>
        /// Returns both the values and the definitions through out parameters, so one call gives
        /// the field metadata along with one item's content.
        /// </summary>
        [OperationContract]
        void LoadCustomFields(out TpFault fault, TpAuthentication authentication, SourceData sourceData, Guid sourceDataId, out List<CustomFieldContentDto> customFieldContent, out List<CustomFieldDto> customFields);

        /// <summary>
        /// Gives the same outputs as LoadCustomFields, but for a list of item ids.
        /// </summary>
        [OperationContract]
        void ReportCustomFields(out TpFault fault, TpAuthentication authentication, SourceData sourceData, List<Guid> sourceDataIds, out List<CustomFieldContentDto> customFieldContent, out List<CustomFieldDto> customFields);

        [OperationContract]
        void SaveCustomFields(out TpFault fault, TpAuthentication authentication, SourceData sourceData, Guid sourceDataId, List<CustomFieldContentDto> customFieldContent);

        [OperationContract]
        List<CustomFieldDto> LoadCustomFieldDefinitions(out TpFault fault, TpAuthentication authentication, SourceData sourceData);

        [OperationContract]
        void SaveCustomFieldDefinitions(out TpFault fault, TpAuthentication authentication, SourceData sourceData, List<CustomFieldDto> customFields);

        /// <summary>
        /// Sanity check for service availability
        /// </summary>
        /// <returns>Server date time</returns>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
    }
}
