/*
 * Collects the settings for a new work model, seeded by the constructor from an existing
 * WorkModelDto or fixed defaults, and GetNewWorkModelDto builds a seven-day WorkModelDto from the
 * values held when it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.WorkModelService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents; 
public class NavigateToCreateWorkmodel {
    public NavigateToCreateWorkmodel(WorkModelDto existing = null, List<UserLogonDto> staffMembers = null) {
        ValidSince = TimeHelper.FirstDateInMonth(TimeHelper.Today);
        if (existing != null) {
            IsShortTimeWork = existing.IsShortTimeWork;
            // Weekly totals come from the days flagged HasToWork: their count and summed
            // WorkingTime, e.g. five 8-hour days give 5 and 40.
            WeeklyWorkdays = existing.WorkdayModels.Count(wm => wm.HasToWork);
            WeeklyWorkhours = existing.WorkdayModels.Where(wm => wm.HasToWork).Sum(wm => wm.WorkingTime);
            WorkdayDto anyTimesDto = existing.WorkdayModels.FirstOrDefault(wm => wm.HasToWork);

            // The first working day supplies start and core times; with none, BeginOfWork falls
            // back to 8:00 and core times stay null.
            BeginOfWork = anyTimesDto?.BeginOfWork.TimeOfDay ?? TimeSpan.FromHours(8);
            BeginOfCoreTime = anyTimesDto?.BeginOfCoreTime;
            EndOfCoreTime = anyTimesDto?.EndOfCoreTime;
        }
        else {
            IsShortTimeWork = false;
            WeeklyWorkdays = 5;
            WeeklyWorkhours = 40.0;
            BeginOfWork = TimeSpan.FromHours(8.0);
        }

        StaffMembers = staffMembers;
    }

    public bool DialogResult { get; set; }
    public DateTime ValidSince { get; set; }
    public bool IsShortTimeWork { get; set; }
    public int WeeklyWorkdays { get; set; }
    public double WeeklyWorkhours { get; set; }
    public TimeSpan BeginOfWork { get; set; }
    public List<UserLogonDto> StaffMembers { get; }
    public DateTime? BeginOfCoreTime { get; set; }
    public DateTime? EndOfCoreTime { get; set; }

    public WorkModelDto GetNewWorkModelDto() {
        WorkModelDto workModelDto = new WorkModelDto {
            ValidSince = ValidSince.Date,
            Id = Guid.NewGuid(),
            IsDefaultModel = false,
            WorkdayModels = new List<WorkdayDto>(),
            IsShortTimeWork = IsShortTimeWork
        };
        // Zero or negative WeeklyWorkdays returns the model with an empty WorkdayModels list.
        if (WeeklyWorkdays > 0) {
            int num = Math.Min(7, Math.Max(1, WeeklyWorkdays));
            for (int i = 0; i < 7; i++) {
                DateTime dateTime = workModelDto.ValidSince.AddDays(i);
                // ((int)DayOfWeek + 6) % 7 numbers Monday 0 to Sunday 6, so num 5 marks Monday to
                // Friday as working; WorkingTime, e.g. 40 / 5 = 8, is set on non-working days too.
                WorkdayDto workdayDto = new WorkdayDto {
                    HasToWork = ((int)dateTime.DayOfWeek + 6) % 7 < num,
                    Date = dateTime,
                    WorkingTime = WeeklyWorkhours / (double)WeeklyWorkdays,
                    BeginOfWork = dateTime.Add(BeginOfWork),
                    IsBreakDefined = false,
                    ForceBreakAbove = 6.0,
                    BreakTime = 0.5,
                    FractionOfDay = 1.0,
                    DynamicWorktime = WeeklyWorkhours == 0 && IsShortTimeWork
                };
                //apply core times
                workdayDto.BeginOfCoreTime = BeginOfCoreTime;
                // Core times go onto all seven days, working or not.
                workdayDto.EndOfCoreTime = EndOfCoreTime;

                // Working days of at least ForceBreakAbove hours get a break: 8 ≥ 6 does, 4 does
                // not.
                workdayDto.IsBreakDefined = workdayDto.HasToWork &&
                                            (workdayDto.WorkingTime >= workdayDto.ForceBreakAbove);
                workModelDto.WorkdayModels.Add(workdayDto);
            }
        }
        return workModelDto;
    }
}
