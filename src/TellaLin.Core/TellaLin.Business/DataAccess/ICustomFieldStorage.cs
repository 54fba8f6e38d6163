/*
 * Storage contract for custom field definitions and their contents. Contents are always addressed
 * by a SourceData kind plus ids of records of that kind.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.CustomFields;
using TellaLin.Enums.CustomFields;
using TellaLin.Module.Infrastructure.DatabaseProvider;
namespace TellaLin.Business.DataAccess
{
    public interface  ICustomFieldStorage
    {
        List<ICustomField> LoadCustomFields(ITellaLinConnection connection, SourceData sourceData);
        List<ICustomFieldContent> LoadCustomFieldContents(ITellaLinConnection connection, SourceData sourceData, List<Guid> sourceDataId);
        void SaveCustomFieldContents(ITellaLinConnection connection, SourceData sourceData, List<ICustomFieldContent> toUpdateOnDb);

        void DeleteCustomFieldContents(ITellaLinConnection connection, SourceData sourceData, IEnumerable<Guid> sourceDataId);
        /// <summary>
        /// Copies contents from one record to another, and the two records may belong to different
        /// SourceData kinds.
        /// </summary>
        void CopyCustomFieldContents(ITellaLinConnection connection, SourceData sourceData, Guid sourceDataId, SourceData targetData, Guid targetDataId);

        /// <summary>
        /// Checks by field id whether any contents exist, for example before DeleteCustomFields is
        /// called.
        /// </summary>
        bool HasContents(ITellaLinConnection connection, SourceData sourceData, Guid customFieldId);
        void DeleteCustomFields(ITellaLinConnection connection, List<ICustomField> toDelete);

        void SaveCustomFields(ITellaLinConnection connection, List<ICustomField> toUpdate);
        /// <summary>
        /// Overload that loads definitions by an id array instead of by SourceData.
        /// </summary>
        List<ICustomField> LoadCustomFields(ITellaLinConnection connection, Guid[] customFieldIds);
    }

}
