/*
 * Declares an interface with no members of its own beyond those it inherits from IReportTimeEntry.
 */
using System;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    public interface IReportActiveTimeEntry : IReportTimeEntry
    {
    }
}
