/*
 * Holds the cookie name under which the user's chosen language is stored.
 */
namespace TellaLin.Web.Infrastructure
{
    public class CookieKey
    {
        public const string USER_LANGUAGE = "TpUserLanguage";
    }
}
