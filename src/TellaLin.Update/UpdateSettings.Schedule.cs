using System;
using TellaLin.Web.Infrastructure;

namespace TellaLin.Update
{
    public partial class UpdateSettings
    {
        public UpdateBehaviour UpdateBehaviour
        {
            get => Enum.TryParse(Registry.GetValue("UpdateBehaviour", UpdateBehaviour.Inform.ToString()), out UpdateBehaviour value) ? value : UpdateBehaviour.Inform;
            set => Registry.SetValue("UpdateBehaviour", value.ToString());
        }

        /// <summary>-1 for every day.</summary>
        public DayOfWeek DayOfWeek
        {
            get => (DayOfWeek)Registry.GetValue("UpdateDayOfWeek", -1);
            set => Registry.SetValue("UpdateDayOfWeek", (int)value);
        }

        /// <summary>0 for every week, 1 to 4 for that week of the month.</summary>
        public int WeekOfMonth
        {
            get => Registry.GetValue("UpdateWeekOfMonth", 0);
            set => Registry.SetValue("UpdateWeekOfMonth", value);
        }

        /// <summary>Only the time of day counts.</summary>
        public DateTime UpdateTime
        {
            get => DateTime.Today.Add(TimeSpan.Parse(Registry.GetValue("UpdateTime", "02:00")));
            set => Registry.SetValue("UpdateTime", value.TimeOfDay.ToString(@"hh\:mm"));
        }

        public bool ForceDatabaseBackup
        {
            get => Registry.GetValue("ForceDatabaseBackup", false);
            set => Registry.SetValue("ForceDatabaseBackup", value);
        }

        /// <summary>A pending action of the update provider ("InstallServer"), empty when none.</summary>
        public string Action
        {
            get => Registry.GetValue("Action", string.Empty);
            set => Registry.SetValue("Action", value);
        }

        public TimeSpan MaxInstallationTime => TimeSpan.FromMinutes(Registry.GetValue("MaxInstallationTime", 60));

        /// <summary>The next day (today included) that matches the chosen weekday and week of the month.</summary>
        public DateTime UpdateDay
        {
            get
            {
                var day = DateTime.Today;
                while (!((int)DayOfWeek < 0 || day.DayOfWeek == DayOfWeek) || !(WeekOfMonth == 0 || (day.Day - 1) / 7 + 1 == WeekOfMonth))
                {
                    day = day.AddDays(1);
                }
                return day;
            }
        }

        /// <summary>Time until the next update time; the server installs at it, the modules a quarter of an hour later.</summary>
        public TimeSpan DueServerUpdateTime => DueAt(UpdateTime.TimeOfDay);

        public TimeSpan DueModuleUpdateTime => DueAt(UpdateTime.TimeOfDay.Add(TimeSpan.FromMinutes(15)));

        private static TimeSpan DueAt(TimeSpan timeOfDay)
        {
            // An update time late in the day puts the module install past midnight.
            timeOfDay = TimeSpan.FromTicks(timeOfDay.Ticks % TimeSpan.TicksPerDay);
            var now = DateTime.Now.TimeOfDay;
            return now <= timeOfDay ? timeOfDay - now : TimeSpan.FromDays(1) - now + timeOfDay;
        }
    }
}
