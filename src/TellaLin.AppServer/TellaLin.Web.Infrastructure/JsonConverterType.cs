/*
 * Chooses between the Microsoft and Newtonsoft JSON converters.
 */
namespace TellaLin.Web.Infrastructure
{
    public enum JsonConverterType
    {
        MicrosoftJson = 0,

        NewtonsoftJson = 1
    }
}
