/*
 * Custom-field operations scoped by SourceData and ids, each on a caller-given connection. The
 * load and report calls return two lists through out parameters: the field contents and the field
 * definitions.
 */
using System;
using System.Collections.Generic;

using TellaLin.Dao.CustomFields;
using TellaLin.Enums.CustomFields;
using TellaLin.Interfaces.Core;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.CustomFieldService
{
    public interface ICustomFieldService : ITellaLinService
    {
        /// <summary>
        /// Takes many source ids, where LoadCustomFields takes one; both fill the same pair of out
        /// lists.
        /// </summary>
        void ReportCustomFields(ITellaLinConnection connection, SourceData sourceData, List<Guid> sourceIds, out List<ICustomFieldContent> customFieldContents, out List<ICustomField> customFields);
        void LoadCustomFields(ITellaLinConnection connection, SourceData sourceData, Guid sourceDataId, out List<ICustomFieldContent> customFieldContents, out List<ICustomField> customFields);
        List<ICustomField> LoadCustomFieldDefinitions(ITellaLinConnection connection, SourceData sourceData);
        /// <summary>
        /// Overload that selects definitions by their ids instead of by SourceData.
        /// </summary>
        List<ICustomField> LoadCustomFieldDefinitions(ITellaLinConnection connection, Guid[] customFieldIds);

        void SaveCustomFields(ITellaLinConnection connection, SourceData sourceData, Guid sourceDataId, List<ICustomFieldContent> toSave);
        void SaveCustomFieldDefinitions(ITellaLinConnection connection, SourceData sourceData, List<ICustomField> fields);

        void DeleteCustomFields(ITellaLinConnection connection, SourceData sourceData, IEnumerable<Guid> sourceDataId);

        /// <summary>
        /// Source and target are each a SourceData and id pair, so the two sides may differ in
        /// SourceData.
        /// </summary>
        void CopyCustomFields(ITellaLinConnection connection, SourceData sourceData, Guid sourceDataId, SourceData targetData, Guid targetDataId);
        /// <summary>
        /// Applies one list of contents to many time entry ids in a single call.
        /// </summary>
        void SaveCustomFieldsForMultipleTimeEntries(ITellaLinConnection connection, SourceData sourceData, List<Guid> timeEntryIds, List<ICustomFieldContent> toSave);
    }
}
