/*
 * Two language keys, German and English, with fixed numeric values.
 */
namespace TellaLin.Web.Infrastructure
{
    public enum LanguageKey
    {
        De = 1031,
        En = 1033
    }
}
