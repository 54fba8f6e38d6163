/*
 * Holds an unsaved workday's settings in memory and supplies the static estimate rules that both
 * this stub and the persisted workday use, so every estimate reads zero whenever HasToWork is
 * false. The three estimate properties never store a value; each one passes this instance to the
 * matching static method on every read. The copy constructor takes each settable value from any
 * IWorkday and then attaches that workday's regular model through SetRegularModel. SetDate changes
 * the dates in place on whichever IWorkday it is given.
 */
namespace TellaLin.Dao.Users
{
  using System;

  using PrilaVia.Utils;

  using TellaLin.Dao.Core;

  /// <summary>
  /// Unpersisted workday; also holds the estimate rules shared with <see cref="Workday"/>.
  /// </summary>
  [Serializable]
  public class WorkdayStub : EntityStub, IWorkday
  {
    public WorkdayStub()
      : this(true)
    {
    }

    /// <summary>
    /// Defaults: work begins at 08:00 today, a whole day (fraction 1) and 8 hours of work time.
    /// With hasToWork false these values are kept, but all three estimates still return 0.
    /// </summary>
    public WorkdayStub(bool hasToWork)
    {
      this.BeginOfWork = TimeHelper.Today + new TimeSpan(8, 0, 0);
      this.HasToWork = hasToWork;
      this.FractionOfDay = 1;
      this.WorkTime = 8;
    }

    /// <summary>Copies the given workday, including its regular model.</summary>
    public WorkdayStub(IWorkday workday)
    {
      this.Id = workday.Id;
      this.IsNew = workday.IsNew;
      this.HasToWork = workday.HasToWork;
      this.WorkTime = workday.WorkTime;
      this.PaidTime = workday.PaidTime;
      this.BeginOfWork = workday.BeginOfWork;
      this.FractionOfDay = workday.FractionOfDay;
      this.WorktimeOffset = workday.WorktimeOffset;
      this.DynamicWorktime = workday.DynamicWorktime;
      this.BeginOfCoreTime = workday.BeginOfCoreTime;
      this.EndOfCoreTime = workday.EndOfCoreTime;
      // These two properties have private setters, so the copy has to go through SetRegularModel
      // rather than assign them directly.
      this.SetRegularModel(workday.IsShortTimeWorkToday, workday.RegularWorkday);
    }

    public bool HasToWork { get; set; }
    public double WorkTime { get; set; }
    public double PaidTime { get; set; }
    public DateTime BeginOfWork { get; set; }
    public double FractionOfDay { get; set; }
    public double WorktimeOffset { get; set; }
    public bool DynamicWorktime { get; set; }
    public DateTime? BeginOfCoreTime { get; set; }
    public DateTime? EndOfCoreTime { get; set; }
    public bool IsShortTimeWorkToday { get; private set; }
    public IWorkday RegularWorkday { get; private set; }

    public double EstimatedWorkTime => GetEstimatedWorkTime(this);
    public double EstimatedPaidTime => GetEstimatedPaidTime(this);
    public double EstimatedFractionOfDay => GetEstimatedFractionOfDay(this);

    /// <summary>
    /// This is the only way to change IsShortTimeWorkToday and RegularWorkday once the object
    /// exists; both are set together.
    /// </summary>
    public void SetRegularModel(bool isShortTimeWork, IWorkday regularWorkModel)
    {
      this.IsShortTimeWorkToday = isShortTimeWork;
      this.RegularWorkday = regularWorkModel;
    }

    /// <summary>Work time the day asks for: none on a day off.</summary>
    public static double GetEstimatedWorkTime(IWorkday workday)
    {
      return workday.HasToWork ? workday.WorkTime : 0;
    }

    public static double GetEstimatedPaidTime(IWorkday workday)
    {
      // Follows the same rule as the work time estimate: PaidTime counts only on a working day, so
      // PaidTime 6 on a day off reports 0.
      return workday.HasToWork ? workday.PaidTime : 0;
    }

    public static double GetEstimatedFractionOfDay(IWorkday workday)
    {
      return workday.HasToWork ? workday.FractionOfDay : 0;
    }

    /// <summary>Moves the begin of work and the core times onto the given date.</summary>
    public static void SetDate(IWorkday workday, DateTime date)
    {
      workday.BeginOfWork = date.MergeDateTime(workday.BeginOfWork);
      // Core times that are null stay null; only the ones that are present are moved to the new
      // date.
      if (workday.BeginOfCoreTime != null)
      {
        workday.BeginOfCoreTime = date.MergeDateTime(workday.BeginOfCoreTime.Value);
      }

      if (workday.EndOfCoreTime != null)
      {
        workday.EndOfCoreTime = date.MergeDateTime(workday.EndOfCoreTime.Value);
      }
    }
  }
}
