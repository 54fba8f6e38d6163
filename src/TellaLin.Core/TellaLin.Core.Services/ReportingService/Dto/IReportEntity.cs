/*
 * Minimal identity contract for report entities: an Id and whether the entity is new.
 */
using System;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    public interface IReportEntity
    {
        abstract Guid Id { get; }
        bool IsNew { get; }
    }
}
