/*
 * Decides the user's UI language, De or En, from a language cookie or else from the browser's
 * language list, and stores a chosen language back in that cookie.
 */
using System.Web;

namespace TellaLin.Web.Infrastructure
{
    public class CurrentLanguageStore
    {
        private readonly ICookieRepository cookieRep;
        private readonly HttpContextBase context;

        /// <summary>
        /// Needs a current HTTP request, since it wraps HttpContext.Current.
        /// </summary>
        public CurrentLanguageStore()
        {
            this.cookieRep = new HttpCookieRepository();
            context = new HttpContextWrapper(HttpContext.Current);
        }

        public CurrentLanguageStore(HttpContextBase baseContext, ICookieRepository cookieRepository)
        {
            this.cookieRep = cookieRepository;
            this.context = baseContext;
        }

        public LanguageKey GetPreferredLanguage()
        {
            string[] languages = context.Request.UserLanguages;

            // A cookie, once present, decides alone: De when its value matches De ignoring case,
            // and En for anything else, blank included.
            if (cookieRep.HasElement(CookieKey.USER_LANGUAGE))
            {
                string lang = cookieRep.GetElement(CookieKey.USER_LANGUAGE);

                if (string.IsNullOrWhiteSpace(lang))
                {
                    return LanguageKey.En;
                }

                if (lang.ToLower() == LanguageKey.De.ToString().ToLower())
                {
                    return LanguageKey.De;
                }
                return LanguageKey.En;
            }

            if (languages == null)
                return LanguageKey.En;

            // The first entry starting with lowercase de or en wins, so fr-CH, de-CH, en returns
            // De; uppercase tags such as DE-CH match neither.
            foreach (string language in languages)
            {
                if (language.StartsWith(LanguageKey.De.ToString().ToLower()))
                    return LanguageKey.De;

                if (language.StartsWith(LanguageKey.En.ToString().ToLower()))
                    return LanguageKey.En;
            }

            return LanguageKey.En;
        }

        public void SetPreferredLanguage(LanguageKey key)
        {
            // Overwrites an existing cookie, otherwise creates one holding the key's name.
            if (cookieRep.HasElement(CookieKey.USER_LANGUAGE))
            {
                cookieRep.UpdateElement(CookieKey.USER_LANGUAGE, key.ToString());
            }
            else
            {
                cookieRep.AddElement(CookieKey.USER_LANGUAGE, key.ToString());
            }
        }
    }
}
