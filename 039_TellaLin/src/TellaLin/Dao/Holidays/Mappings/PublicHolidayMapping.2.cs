
namespace TellaLin.Dao.Holidays.Mappings
{
    public static partial class PublicHolidayMapping
    {
    }

}
