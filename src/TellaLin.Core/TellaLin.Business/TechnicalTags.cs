/*
 * Holds two tag constants whose string values equal their own names.
 */
namespace TellaLin.Business
{
    public class TechnicalTags
    {
        public const string MorningToMidday = nameof(MorningToMidday);
        public const string MiddayToEvening = nameof(MiddayToEvening);
    }
}
