/*
 * Base for report rows. It supplies an abstract Id and a per-instance list of named custom fields,
 * reachable by a string indexer, and attaches CustomFieldTypeDescriptionProvider for
 * component-model type lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Core.Services.CustomFieldService;
using TellaLin.Core.Services.ReportingService.Dto;

namespace TellaLin.UIDataModel.Reports
{
    [System.ComponentModel.TypeDescriptionProvider(typeof(CustomFieldTypeDescriptionProvider))]
    public abstract class ReportEntity : IReportEntity, ICustomFields
    {
        public abstract Guid Id { get; }

        /// <summary>
        /// Never assigned, so it always reads false.
        /// </summary>
        bool IReportEntity.IsNew { get; }

        public object this[string fieldName]
        {
            // The first name match wins; a missing field and a null value both return null.
            get => CustomFields.FirstOrDefault(fn => fn.Name == fieldName)?.Value;
            set
            {
                var p = CustomFields.FirstOrDefault(fn => fn.Name == fieldName);
                // Unknown names are ignored and never added as new fields.
                if (p == null) return;
                p.Value = value;
            }
        }

        public List<ICustomField> CustomFields { get; } = new List<ICustomField>();

    }
}
