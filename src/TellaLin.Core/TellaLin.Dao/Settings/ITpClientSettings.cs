/*
 * Declares client display settings: a selectable viewing system with two read-only checks on it,
 * plus weekend, holiday and break switches.
 */
using TellaLin.Dao.Core;
using TellaLin.Enums.Settings;

namespace TellaLin.Dao.Settings
{
    public interface ITpClientSettings : IEntity
    {
        ViewingSystem ViewingSystem { get; set; }

        bool IsViewingSystem100 { get; }

        bool IsViewingSystem60 { get; }

        bool ShowWeekends { get; set; }

        bool ShowHolidays { get; set; }

        bool ShowBreaks { get; set; }
    }
}
