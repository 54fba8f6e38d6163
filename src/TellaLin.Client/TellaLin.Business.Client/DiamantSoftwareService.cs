/*
 * Builds export entries from time entries by joining each entry to its user profile and its
 * project. Entries that share Date, personnel number, cost center and project code are then merged
 * into one entry with the summed work time.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.IoC;
using TellaLin.ClientInterfaces.DiamantSoftware;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.UIDataModel.DiamantSoftware;

namespace TellaLin.Business.Client {
  public class DiamantSoftwareService : IDiamantSoftwareService {
    public static void InitBinding() {
      if (!PrilaVia.Utils.Mapping.Mapper.TryRegister(typeof(DiamantSoftwareService).FullName)) {
        return;
      }
      IoC.Kernel.Bind<IDiamantSoftwareService>().To<DiamantSoftwareService>().InSingletonScope();
    }

    public List<DiamantBDEntry> MapWorkToExportEntries(IEnumerable<TimeEntryDto> timeEntries, IEnumerable<UserProfileDetailsDto> userProfiles, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks) {
      var result = new List<DiamantBDEntry>();

      // These are inner joins: an entry whose UserId or ProjectId finds no match is dropped, and
      // so are entries with a WorkTime of zero or less.
      var entryJoin = from te in timeEntries.Where(te => te.WorkTime > 0)
                      join up in userProfiles
                        on te.UserId equals up.Id
                      select new { User = up, Entry = te } into e
                      join p in projects
                        on e.Entry.ProjectId equals p.Id
                      select new { e.User, e.Entry, Project = p };

      // The grouping uses Date as the DiamantBDEntry constructor sets it from LogonTime. For
      // example, two entries with 2 and 3 and the same key give one entry with 5.
      result.AddRange(entryJoin.Select(js => new DiamantBDEntry(js.Entry.LogonTime, js.User.PersonnelNumber, js.Project.CostCenter, js.Entry.WorkTime, js.Project.ProjectCode))
                               .GroupBy(e => new { e.Date, e.PersonnelNumber, e.CostCenter, e.ProjectCode })
                               .Select(e => new DiamantBDEntry(e.Key.Date, e.Key.PersonnelNumber, e.Key.CostCenter, e.Sum(entry => entry.WorkTime), e.Key.ProjectCode)));

      return result;
    }
  }
}
