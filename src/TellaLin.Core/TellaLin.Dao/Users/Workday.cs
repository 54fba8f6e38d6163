namespace TellaLin.Dao.Users
{
  using System;
  using System.ComponentModel;

  using PrilaVia.Data;
  using PrilaVia.Utils;

  using TellaLin.Common.DataAccess;
  using TellaLin.Module.Infrastructure.DatabaseProvider;

  /// <summary>
  /// Defines the workday model
  /// </summary>
  [Serializable]
  [Table("TP_WORKDAYMODEL")]
  public class Workday
    : Entity, IWorkday
  {
    #region constructor

    /// <summary>Initializes a new instance of the <see cref="Workday" /> class. 
    /// Constructor.</summary>
    /// <param name="hasToWork">if set to <c>true</c> [has to work].</param>
    public Workday(bool hasToWork)
    {
      // Defaults to an 8:00 start today, a full fraction of the day and 8 target hours. Only
      // HasToWork comes from the argument.
      this.BeginOfWork = TimeHelper.Today + new TimeSpan(8, 0, 0);
      this.HasToWork = hasToWork;
      this.FractionOfDay = 1;
      this.WorkTime = 8;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Workday" /> class.
    /// </summary>
    public Workday()
      : this(true)
    {
    }
    #endregion

    #region properties

    /// <summary>Gets or sets a value indicating whether [has to work].</summary>
    [PropertyName("HASTOWORK")]
    public bool HasToWork { get; set; }

    /// <summary>Gets or sets the work time.</summary>
    [PropertyName("WORKTIME")]
    public double WorkTime
    {
      // Both the getter and the setter normalize through TimeHelper.ToTimeSpan(...).TotalHours, so
      // the stored value is always whatever that round trip produces.
      get { return TimeHelper.ToTimeSpan(this.workTime).TotalHours; }
      set { this.workTime = TimeHelper.ToTimeSpan(value).TotalHours; }
    }

    /// <summary>
    /// Gets or sets the paid time.
    /// </summary>
    [Ignore]
    public double PaidTime
    {
      get
      {
        return TimeHelper.ToTimeSpan(this.paidTime).TotalHours;
      }

      set
      {
        this.paidTime = TimeHelper.ToTimeSpan(value).TotalHours;
      }
    }

    /// <summary>Gets or sets the begin of work.</summary>
    [PropertyName("BEGINOFWORK")]
    public DateTime BeginOfWork { get; set; }

    /// <summary>Gets or sets the fraction of day.</summary>
    [PropertyName("FRACTION_OF_DAY"), DefaultValue(1), Required]
    public double FractionOfDay { get; set; }

    /// <summary>Gets the (estimated) fraction of day.</summary>
    [Ignore]
    public double EstimatedFractionOfDay
    {
      get
      {
        return WorkdayStub.GetEstimatedFractionOfDay(this);
      }
    }

    [Ignore]
    public bool IsShortTimeWorkToday { get; private set; }

    [Ignore]
    public IWorkday RegularWorkday { get; private set; }

    /// <summary>
    /// Both values are set only through this method and are not persisted.
    /// </summary>
    public void SetRegularModel(bool isShortTimeWork, IWorkday regularWorkModel)
    {
      this.IsShortTimeWorkToday = isShortTimeWork;
      this.RegularWorkday = regularWorkModel;
    }

    /// <summary>
    /// Gets or sets the worktime offset.
    /// </summary>
    [PropertyName("WT_OFFSET"), Required, DefaultValue(0)]
    public double WorktimeOffset
    {
      get { return TimeHelper.ToTimeSpan(this.worktimeOffset).TotalHours; }
      set { this.worktimeOffset = TimeHelper.ToTimeSpan(value).TotalHours; }
    }

    /// <summary>
    /// Gets or sets the flag for a dynamic worktime.
    /// </summary>
    [PropertyName("DYNAMIC_WT"), Required, DefaultValue(false)]
    public bool DynamicWorktime
    {
      // Reads true only while the flag is set, the stored work time is exactly 0 and the day is a
      // working day. Setting a non-zero WorkTime afterwards effectively turns it off.
      get { return this.dynamicWorkTime && this.workTime == 0 && this.HasToWork; }
      set
      {
        // Setting the flag to true clears WorkTime to 0, which keeps the getter's condition
        // satisfied. Setting it to false leaves WorkTime unchanged.
        this.dynamicWorkTime = value;
        if (value)
        {
          this.WorkTime = 0;
        }
      }
    }

    /// <summary>
    /// Gets or sets the begin of core time.
    /// </summary>
    [PropertyName("BEGIN_CORE")]
    public DateTime? BeginOfCoreTime { get; set; }

    /// <summary>
    /// Gets or sets the end of core time.
    /// </summary>
    [PropertyName("END_CORE")]
    public DateTime? EndOfCoreTime { get; set; }
    #endregion

    #region PublicMethods

    /// <summary>
    /// Date-dependent adjustment is delegated to WorkdayStub.
    /// </summary>
    public void SetDate(DateTime date)
    {
      WorkdayStub.SetDate(this, date);
    }
    #endregion

    private double workTime;

    private double paidTime;

    /// <summary>
    /// Gets the (estimated) work time.
    /// </summary>
    [Ignore]
    public double EstimatedWorkTime
    {
      get
      {
        return WorkdayStub.GetEstimatedWorkTime(this);
      }
    }

    /// <summary>
    /// Gets the (estimated) paid time.
    /// </summary>
    [Ignore]
    public double EstimatedPaidTime
    {
      get
      {
        return WorkdayStub.GetEstimatedPaidTime(this);
      }
    }

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>
    /// A new object that is a copy of this instance.
    /// </returns>
    public override IValueObject CreateNewObject()
    {
      // Returns a fresh default workday with the 8:00 start and 8 hours, not a copy of this one.
      return new Workday();
    }

    private double worktimeOffset;

    /// <summary>
    /// Flag to mark this date with a dynamic worktime
    /// </summary>
    private bool dynamicWorkTime;
  }
}
