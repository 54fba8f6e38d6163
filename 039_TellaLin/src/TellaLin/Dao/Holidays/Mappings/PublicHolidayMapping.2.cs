using TellaLin.Shifts.Holidays;

namespace TellaLin.Dao.Holidays.Mappings
{
    public static partial class PublicHolidayMapping
    {
    }

}
