/*
 * Event payload carrying a website URL, fixed at construction.
 */
namespace TellaLin.TelviLia.Controls.Events
{
    public class OpenWebsiteEvent
    {
        public OpenWebsiteEvent(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }
    }
}
