using System.Collections.Generic;
using PrilaVia.Utils;
using TellaLin.Business.Client;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Enums.Settings;
using TellaLin.UIDataModel.Reports;

namespace TellaLin.TelviLia.Controls.Utils
{
    /// <summary>
    /// Colours report rows as the time sheet does (<see cref="ReportTimeEntry"/>): break, changed, incomplete and
    /// preview rows take the colours of the client options, all others keep the colours of their project.
    /// </summary>
    public static class TimeEntryColorEncoding
    {
        public static IEnumerable<ReportTimeEntryDto> EnhanceWithColors(IEnumerable<ReportTimeEntryDto> entries)
        {
            var settings = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();
            foreach (var entry in entries)
            {
                var row = new ReportTimeEntry(entry, ViewingSystem.Undefined, settings);
                if (row.TextColor != entry.TextColor || row.BackgroundColor != entry.BackgroundColor)
                {
                    // Rows share their project, whose colours they show: a row of its own colour gets its own copy.
                    entry.Project = entry.Project.ForceClone<ReportProjectDto, IReportProject>();
                    entry.Project.TextColor = row.TextColor;
                    entry.Project.BackgroundColor = row.BackgroundColor;
                }
                yield return entry;
            }
        }
    }
}
