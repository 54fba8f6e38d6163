/*
 * Backs a dialog for editing one public holiday held inside a navigation event. Initialize builds
 * the weekday, month and holiday-type pick lists, and InitializePage then copies the event's
 * holiday into bindable properties. Most property setters call CalculatePublicHoliday, which works
 * out Date or AfterDate for the current year from the chosen type, weekday, month, count,
 * direction and referenced holiday. On OK, the edited values are written back into the same
 * holiday object, along with a year-range summary string. ValidateViewModel adds the
 * mandatory-field checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Core.Services.HolidayService.Dto;
using TellaLin.Enums.PublicHolidays;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.TelviLia.Controls.ViewModels
{
  public class EditPublicHolidayViewModel : TpViewModelBase
  {
    /// <summary>
    /// Stays null unless InitializePage received a NavigateToEditPublicHoliday; while it is null,
    /// OK writes nothing back.
    /// </summary>
    public NavigationEvents.NavigateToEditPublicHoliday backingEditPublicHoliday = null;

    public EditPublicHolidayViewModel()
      : base(null, null, null)
    {
    }

    public override void Initialize()
    {
      base.Initialize();
      Weekdays = new List<Resource<DayOfWeek>>();
      // DayNames is a Sunday-first array, so the integer value of each DayOfWeek is also its index
      // into that array.
      foreach (DayOfWeek value in Enum.GetValues(typeof(DayOfWeek)))
      {
        Weekdays.Add(new Resource<DayOfWeek>(System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat.DayNames[(int) value], value));
      }

      Months = new List<Resource<int>>();
      // GetMonthName is 1-based, so each entry's Value is the month number, 1 to 12, that
      // SelectedMonth and GetNumberedWeekdate use.
      for (int month = 1; month <= 12; month++)
      {
        Months.Add(new Resource<int>(System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat.GetMonthName(month), month));
      }

      PublicHolidayTypes = new List<Resource<PublicHolidayType>>
      {
        new Resource<PublicHolidayType>(Resources.Holidays.FixHoliday, PublicHolidayType.FixDateHoliday),
        new Resource<PublicHolidayType>(Resources.Holidays.Ascension, PublicHolidayType.AscensionDayHoliday),
        new Resource<PublicHolidayType>(Resources.Holidays.AshWednesday, PublicHolidayType.AshWednesDayHoliday),
        new Resource<PublicHolidayType>(Resources.Holidays.CorpusChristi, PublicHolidayType.CorpusChristiHoliday),
        new Resource<PublicHolidayType>(Resources.Holidays.EasterDay, PublicHolidayType.EasterDayHoliday),
        new Resource<PublicHolidayType>(Resources.Holidays.EasterMonday, PublicHolidayType.EasterMondayHoliday),
        new Resource<PublicHolidayType>(Resources.Holidays.GoodFriday, PublicHolidayType.GoodFridayHoliday),
        new Resource<PublicHolidayType>(Resources.Holidays.Pentecost, PublicHolidayType.PentecostHoliday),
        new Resource<PublicHolidayType>(Resources.Holidays.ShroveTuesday, PublicHolidayType.ShroveTuesdayHoliday),
        new Resource<PublicHolidayType>(Resources.Holidays.WeekdayAfterDate, PublicHolidayType.WeekdayAfterDate),
        new Resource<PublicHolidayType>(Resources.Holidays.WeekdayAfterHoliday, PublicHolidayType.WeekdayAfterHoliday),
        new Resource<PublicHolidayType>(Resources.Holidays.NumberedWeekday, PublicHolidayType.NumberedWeekdayHoliday)
      };
    }

    public override void InitializePage(object extraData)
    {
      // Expects Initialize to have run already, because the lookups below search Months, Weekdays
      // and PublicHolidayTypes, and Months.First throws if no month matches.
      base.InitializePage(extraData);

      if (extraData is NavigationEvents.NavigateToEditPublicHoliday editHoliday)
      {
        this.Name = editHoliday.PublicHoliday.Name;
        this.Date = editHoliday.PublicHoliday.Date;
        this.IsHalfDay = editHoliday.PublicHoliday.IsHalfDay;
        this.Reverse = editHoliday.PublicHoliday.Reverse;
        // A stored count of zero or less is raised to 1, so the weekday searches always look for
        // at least one match.
        this.Number = Math.Max(1, editHoliday.PublicHoliday.Number);
        this.SelectedMonth = Months.First(m => m.Value == editHoliday.PublicHoliday.Date.Month);
        this.SelectedWeekday = Weekdays.FirstOrDefault(w => w.Value == editHoliday.PublicHoliday.Weekday);
        // Setting the type can assign a new Guid to Id, because the previous selection is null
        // here, and it recalculates Date for movable types. Id must therefore be restored from the
        // holiday afterwards, as the next lines do.
        this.SelectedPublicHolidayType = PublicHolidayTypes.FirstOrDefault(pht => pht.Value == editHoliday.PublicHoliday.PublicHolidayType);
        this.ValidSinceYear = editHoliday.PublicHoliday.ValidSinceYear;
        this.ValidUntilYear = editHoliday.PublicHoliday.ValidUntilYear;
        this.Id = editHoliday.PublicHoliday.Id;
        this.RefHolidays = editHoliday.RefHolidays;
        // Looks for the referenced holiday in RefHolidays first by Id, then by the first entry
        // with the same holiday type. It is null when the holiday has no reference or nothing
        // matches.
        this.ReferencedHoliday = editHoliday.PublicHoliday.ReferencedHoliday == null ? null : this.RefHolidays.FirstOrDefault(rh => rh.Id == editHoliday.PublicHoliday.ReferencedHoliday.Id) ?? this.RefHolidays.FirstOrDefault(rh => rh.PublicHolidayType == editHoliday.PublicHoliday.ReferencedHoliday.PublicHolidayType);

        this.backingEditPublicHoliday = editHoliday;
      }
    }

    public override void ExecuteOkDialogCommand(object sender, System.Windows.Input.ExecutedRoutedEventArgs eventArgs)
    {
      // The binding-update message goes out before any values are copied, so anything it pushes
      // into these properties is included in the copy.
      this.EventAggregator.PublishMessage(new TpForceBindingUpdateEvent());

      // Writes into the PublicHoliday object owned by the navigation event, not into a new object,
      // so whoever holds that event sees the edits. ReferencedHoliday is assigned as the same DTO
      // instance.
      if (this.backingEditPublicHoliday != null)
      {
        this.backingEditPublicHoliday.PublicHoliday.Id = this.Id;
        this.backingEditPublicHoliday.PublicHoliday.Name = this.Name;
        this.backingEditPublicHoliday.PublicHoliday.Date = this.Date;
        this.backingEditPublicHoliday.PublicHoliday.IsHalfDay = this.IsHalfDay;
        this.backingEditPublicHoliday.PublicHoliday.Reverse = this.Reverse;
        this.backingEditPublicHoliday.PublicHoliday.Number = this.Number;
        this.backingEditPublicHoliday.PublicHoliday.Date = this.Date;
        this.backingEditPublicHoliday.PublicHoliday.Weekday = this.SelectedWeekday.Value;
        this.backingEditPublicHoliday.PublicHoliday.PublicHolidayType = this.SelectedPublicHolidayType.Value;
        this.backingEditPublicHoliday.PublicHoliday.ValidSinceYear = this.ValidSinceYear;
        this.backingEditPublicHoliday.PublicHoliday.ValidUntilYear = this.ValidUntilYear;
        this.backingEditPublicHoliday.PublicHoliday.ReferencedHoliday = this.ReferencedHoliday;
        this.backingEditPublicHoliday.PublicHoliday.ValidationInformation = this.ValidationInformation;
      }

      base.ExecuteOkDialogCommand(sender, eventArgs);
    }

    public override Dictionary<string, string> ValidateViewModel()
    {
      Dictionary<string, string> validation = base.ValidateViewModel();

      // Dictionary.Add throws if the base validation already returned an entry under the same key.
      if (string.IsNullOrEmpty(this.Name))
       validation.Add("Name", string.Format(CoreStrings.MandatoryField, "Name"));

      // A reference holiday is mandatory only for the weekday-after-holiday type; for every other
      // type, a null reference passes.
      if (this.SelectedPublicHolidayType?.Value == PublicHolidayType.WeekdayAfterHoliday && this.ReferencedHoliday == null)
        validation.Add("ReferencedHoliday", string.Format(CoreStrings.MandatoryField, Resources.Holidays.Name));


      return validation;
    }

    public List<PublicHolidayDto> RefHolidays
    {
      get { return GetPropertyValue(() => RefHolidays); }
      set { SetPropertyValue(() => RefHolidays, value); }
    }

    public List<Resource<DayOfWeek>> Weekdays
    {
      get { return GetPropertyValue(() => Weekdays); }
      set { SetPropertyValue(() => Weekdays, value); }
    }

    public List<Resource<int>> Months
    {
      get { return GetPropertyValue(() => Months); }
      set { SetPropertyValue(() => Months, value); }
    }

    public List<Resource<PublicHolidayType>> PublicHolidayTypes
    {
      get { return GetPropertyValue(() => PublicHolidayTypes); }
      set { SetPropertyValue(() => PublicHolidayTypes, value); }
    }

    public string Name
    {
      get { return GetPropertyValue(() => Name); }
      set { SetPropertyValue(() => Name, value); }
    }

    public bool IsValidSinceYear
    {
      get { return GetPropertyValue(() => IsValidSinceYear); }
      set
      {
        // The flag and the year keep each other in step. Turning the flag on keeps an existing
        // year or fills in the current year, and turning it off clears the year. Setting a year
        // then sets the flag to match whether it has a value.
        if (SetPropertyValue(() => IsValidSinceYear, value))
        {
          ValidSinceYear = IsValidSinceYear ? ValidSinceYear ?? TimeHelper.Today.Year : (int?) null;
        }
      }
    }

    public int? ValidSinceYear
    {
      get { return GetPropertyValue(() => ValidSinceYear); }
      set
      {
        if (SetPropertyValue(() => ValidSinceYear, value))
        {
          IsValidSinceYear = value.HasValue;
        }
      }
    }

    public bool IsValidUntilYear
    {
      get { return GetPropertyValue(() => IsValidUntilYear); }
      set
      {
        // Works like the since-year pair: a null year with the flag switched on becomes the
        // current year.
        if (SetPropertyValue(() => IsValidUntilYear, value))
        {
          ValidUntilYear = IsValidUntilYear ? ValidUntilYear ?? TimeHelper.Today.Year : (int?) null;
        }
      }
    }

    public int? ValidUntilYear
    {
      get { return GetPropertyValue(() => ValidUntilYear); }
      set
      {
        if (SetPropertyValue(() => ValidUntilYear, value))
        {
          IsValidUntilYear = value.HasValue;
        }
      }
    }

    public bool IsHalfDay
    {
      get { return GetPropertyValue(() => IsHalfDay); }
      set { SetPropertyValue(() => IsHalfDay, value); }
    }

    public Resource<PublicHolidayType> SelectedPublicHolidayType
    {
      get { return GetPropertyValue(() => SelectedPublicHolidayType); }
      set
      {
        // The old type is captured before the set so the code can tell whether the type really
        // changed.
        PublicHolidayType? backupPubicHolidayType = this.SelectedPublicHolidayType?.Value;
        if (SetPropertyValue(() => SelectedPublicHolidayType, value))
        {
          // A change of type gets a fresh Id, unless the old value equals the enum's default. A
          // null old value also counts as a change, because null is not equal to the default.
          if (backupPubicHolidayType != default(PublicHolidayType) && backupPubicHolidayType != value?.Value)
          {
            Id = Guid.NewGuid();
          }

          this.CalculatePublicHoliday();
        }
      }
    }

    public DateTime Date
    {
      get { return GetPropertyValue(() => Date); }
      set
      {
        // Recalculating inside the Date setter can assign Date again. Movable types then settle on
        // the computed value, and the repeated call only runs while SetPropertyValue reports true.
        if (SetPropertyValue(() => Date, value))
        {
          CalculatePublicHoliday();
        }
      }
    }

    public DateTime AfterDate
    {
      get { return GetPropertyValue(() => AfterDate); }
      set { SetPropertyValue(() => AfterDate, value); }
    }

    public bool Reverse
    {
      get { return GetPropertyValue(() => Reverse); }
      set
      {
        if (SetPropertyValue(() => Reverse, value))
        {
          CalculatePublicHoliday();
        }
      }
    }

    public int Number
    {
      get { return GetPropertyValue(() => Number); }
      set
      {
        if (SetPropertyValue(() => Number, value))
        {
          CalculatePublicHoliday();
        }
      }
    }

    public Resource<DayOfWeek> SelectedWeekday
    {
      get { return GetPropertyValue(() => SelectedWeekday); }
      set
      {
        if (SetPropertyValue(() => SelectedWeekday, value))
        {
          CalculatePublicHoliday();
        }
      }
    }

    public PublicHolidayDto ReferencedHoliday
    {
      get { return GetPropertyValue(() => ReferencedHoliday); }
      set
      {
        if (SetPropertyValue(() => ReferencedHoliday, value))
        {
          CalculatePublicHoliday();
        }
      }
    }

    public Guid Id
    {
      get { return GetPropertyValue(() => Id); }
      set { SetPropertyValue(() => Id, value); }
    }

    public Resource<int> SelectedMonth
    {
      get { return GetPropertyValue(() => SelectedMonth); }
      set
      {
        if (SetPropertyValue(() => SelectedMonth, value))
        {
          this.CalculatePublicHoliday();
        }
      }
    }

    private void CalculatePublicHoliday()
    {
      // Nothing is computed until a type is chosen, so the early property sets during
      // InitializePage leave Date as loaded.
      if (SelectedPublicHolidayType == null)
      {
        return;
      }

      // Every movable date is computed for the current year, so the shown Date follows today's
      // year, not the holiday's stored year. Enum values that are not listed here throw.
      switch (this.SelectedPublicHolidayType.Value)
      {
        case PublicHolidayType.AscensionDayHoliday:
          this.Date = GetEasterDay(TimeHelper.Today.Year).AddDays((double) 39);
          break;
        case PublicHolidayType.AshWednesDayHoliday:
          this.Date = GetEasterDay(TimeHelper.Today.Year).AddDays((double) -46);
          break;
        case PublicHolidayType.CorpusChristiHoliday:
          this.Date = GetEasterDay(TimeHelper.Today.Year).AddDays((double) 60);
          break;
        case PublicHolidayType.EasterDayHoliday:
          this.Date = GetEasterDay(TimeHelper.Today.Year);
          break;
        case PublicHolidayType.EasterMondayHoliday:
          this.Date = GetEasterDay(TimeHelper.Today.Year).AddDays((double) 1);
          break;
        case PublicHolidayType.GoodFridayHoliday:
          this.Date = GetEasterDay(TimeHelper.Today.Year).AddDays((double) -2);
          break;
        case PublicHolidayType.PentecostHoliday:
          this.Date = GetEasterDay(TimeHelper.Today.Year).AddDays((double) 50d);
          break;
        case PublicHolidayType.ShroveTuesdayHoliday:
          // Adding -46 days and then -1 gives 47 days before Easter Sunday, one day before the Ash
          // Wednesday case above.
          this.Date = GetEasterDay(TimeHelper.Today.Year).AddDays((double) -46).AddDays((double) -1);
          break;
        case PublicHolidayType.NumberedWeekdayHoliday:
          this.Date = GetNumberedWeekdate(TimeHelper.Today.Year);
          break;
        case PublicHolidayType.WeekdayAfterDate:
          // Only AfterDate is updated for this type; Date keeps the month and day the search
          // starts from.
          this.AfterDate = GetWeekdayAfterDate(TimeHelper.Today.Year);
          break;
        case PublicHolidayType.WeekdayAfterHoliday:
          this.Date = this.GetWeekdayAfterHoliday();
          break;
        // Date is left exactly as the user entered it.
        case PublicHolidayType.FixDateHoliday:
          //Nothing to compute;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    private DateTime GetWeekdayAfterHoliday()
    {
      // With no reference chosen, today's date is shown instead.
      if (this.ReferencedHoliday == null)
      {
        return TimeHelper.Today;
      }

      // The search starts one day past the referenced date, moving backwards when Reverse is set,
      // so the holiday itself never counts. Example: the reference is on a Thursday, Number is 2
      // and the weekday is Monday. The search starts on Friday and reaches the first Monday.
      // Because 1 < 2 it steps to Tuesday, reaches the next Monday, and returns the second Monday
      // after the reference.
      DateTime date = this.ReferencedHoliday.Date.AddDays(Reverse ? -1 : 1);
      var amount = 0;

      while (amount < Number)
      {
        while (date.DayOfWeek != SelectedWeekday.Value)
        {
          date = date.AddDays(Reverse ? -1 : 1);
        }

        if (amount + 1 < Number)
        {
          date = date.AddDays(Reverse ? -1 : 1);
        }

        amount++;
      }

      return date;
    }

    private DateTime GetWeekdayAfterDate(int year)
    {
      // The search starts on the month and day of Date in the given year and may return that day
      // itself. A Date of 29 February starts from 28 February in a non-leap year.
      var date = new DateTime(year, this.Date.Month, Math.Min(this.Date.Day, DateTime.DaysInMonth(year, this.Date.Month)));
      // Moves forward only, so it takes at most six steps.
      while (date.DayOfWeek != SelectedWeekday.Value)
      {
        date = date.AddDays(1);
      }

      return date;
    }

    private DateTime GetEasterDay(int year)
    {
      // These remainders feed a closed-form Easter Sunday calculation. A day past 31 in March
      // rolls into April: e = 10 and f = 3 give 22 + 13 = 35, which becomes April 4. The two later
      // checks pull April 26, and April 25 under the stated conditions, back by one week.
      int a = year % 19;
      int c = year % 4;
      int d = year % 7;
      int e = (19 * a + 24) % 30;
      int f = (2 * c + 4 * d + 6 * e + 5) % 7;

      int day = 22 + e + f;
      int month = 3;

      if (day > 31)
      {
        day = e + f - 9;
        month = 4;
      }

      if (day == 26 && month == 4)
        day = 19;

      if (day == 25 && month == 4 && e == 28 && f == 6 && a > 10)
        day = 18;

      DateTime easterDay = new DateTime(year, month, day);
      return easterDay;
    }

    private DateTime GetNumberedWeekdate(int year)
    {
      DateTime date;
      try
      {
        // If the selected month cannot form a date, the current month is used instead.
        date = new DateTime(year, this.SelectedMonth.Value, 1);
      }
      catch (ArgumentOutOfRangeException)
      {
        date = new DateTime(year, TimeHelper.Now().Month, 1);
      }

      // Forward mode counts matches from the 1st of the month; Number 3 with Tuesday gives the
      // third Tuesday. Reverse mode starts on the last day of the month and counts backwards, so
      // Number 1 gives the last matching weekday. The count is not bounded by the month's length.
      if (!Reverse)
      {
        int amount = 0;

        while (amount < Number)
        {
          while (date.DayOfWeek != SelectedWeekday.Value)
          {
            date = date.AddDays(1);
          }

          // The step after a match stops the inner loop from matching the same day again; the
          // final match skips it so that day is returned.
          if (amount + 1 < Number)
          {
            date = date.AddDays(1);
          }

          amount++;
        }
      }
      else
      {
        // Adding one month to the 1st and subtracting a day gives the last day of the selected
        // month.
        date = date.AddMonths(1).AddDays(-1);
        int amount = 0;

        while (amount < Number)
        {
          while (date.DayOfWeek != SelectedWeekday.Value)
          {
            date = date.AddDays(-1);
          }

          if (amount + 1 < Number)
          {
            date = date.AddDays(-1);
          }

          amount++;
        }
      }

      return date;
    }

    private string ValidationInformation
    {
      get
      {
        // The summary is ">= since" when only the since-year is set, "<= until" when only the
        // until-year is set, and "= year" when both are equal. When both are set and differ it is
        // "since - until", and it is empty when neither year is set.
        var validationInformation = "";
        if (ValidSinceYear != null && ValidUntilYear == null)
          validationInformation = ">= " + ValidSinceYear;
        if (ValidSinceYear == null && ValidUntilYear != null)
          validationInformation = "<= " + ValidUntilYear;
        if (ValidSinceYear != null && ValidUntilYear != null)
        {
          if (ValidSinceYear == ValidUntilYear)
          {
            validationInformation = "= " + ValidSinceYear;
          }
          else
          {
            validationInformation = ValidSinceYear + " - " + ValidUntilYear;
          }
        }
        return validationInformation;
      }
    }
  }
}
