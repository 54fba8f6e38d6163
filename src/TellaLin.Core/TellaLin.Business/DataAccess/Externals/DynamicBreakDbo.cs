/*
 * Maps a row of CU_DYNAMICBREAKS that ties a break time to a required working time and to a set of
 * weekdays, which defaults to Monday through Friday. IsValidFor tells whether the rule applies to
 * one workday.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Users;
using PrilaVia.Data;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Business.DataAccess.Externals
{
  [ExcludeFromCodeCoverage]
  [Table("CU_DYNAMICBREAKS")]
  public class DynamicBreakDbo : Entity
  {
    [PropertyName("WORKINGTIME")]
    [Required]
    public double RequiredWorkingTime
    {
      get; set;
    }

    [PropertyName("BREAKTIME")]
    [Required]
    public double MustHaveBreakTime
    {
      get; set;
    }

    [PropertyName("WEEKDAYS")]
    [DefaultValue(Weekdays.Monday|Weekdays.Tuesday|Weekdays.Wednesday|Weekdays.Thursday|Weekdays.Friday)]
    [Required]
    public Weekdays Weekdays
    {
      get; set;
    }

    public override IValueObject CreateNewObject()
    {
      return new DynamicBreakDbo();
    }

    public bool IsValidFor(IWorkday workday)
    {
      // The weekday comes from the date of BeginOfWork, and the comparison is strict: with
      // RequiredWorkingTime 6 and WorkTime exactly 6 the rule does not apply.
      return Weekdays.HasFlag(WeekdayConstants.Weekday(workday.BeginOfWork.Date)) &&
             RequiredWorkingTime < workday.WorkTime;
    }
  }
}
