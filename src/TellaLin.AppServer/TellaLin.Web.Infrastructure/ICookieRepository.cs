namespace TellaLin.Web.Infrastructure
{
    /// <summary>
    /// Storage of string values in browser cookies, keyed by cookie name.
    /// </summary>
    public interface ICookieRepository
    {
        /// <summary>
        /// Liest die Inhalte eines bestimmten Cookies aus.
        /// Gibt NULL zurück, wenn kein Cookiedaten vorhanden sind.
        /// </summary>
        /// <param name="cookieKey">Name des Cookies</param>
        string GetElement(string cookieKey);

        /// <summary>
        /// Prüft ob ein bestimmtes Cookie vorhanden ist.
        /// </summary>
        /// <param name="cookieKey">Name des Cookies</param>
        bool HasElement(string cookieKey);

        /// <summary>
        /// Aktualisiert ein bestimmtes Cookie.
        /// Falls das Cookie nicht vorhanden ist, wird das Cookie angelegt und der Inhalt in das Cookie abgelegt.
        /// Unterstützt JSON-Format.
        /// </summary>
        /// <param name="cookieKey">Name des Cookies</param>
        /// <param name="content">Inhalt des Cookies</param>
        void UpdateElement(string cookieKey, string content);

        /// <summary>
        /// Legt ein neues Cookie an und speichert den Inhalt im Cookie.
        /// Wird ein bereits vorhandenes Cookie übergeben, wird es überschrieben mit den neuen Inhalten.
        /// Unterstützt JSON-Format.
        /// </summary>
        /// <param name="cookieKey">Name des Cookies</param>
        /// <param name="content">Inhalt des Cookies</param>
        void AddElement(string cookieKey, string content);
    }
}
