/*
 * Proxy settings contract. Host, port, domain, user and password are read-write. Credentials and
 * Proxy are read-only, and how they are built is left to implementations.
 */
using System.Net;

namespace TellaLin.UIDataModel.Settings
{
    public interface IRegProxySettings
    {
        bool UseProxySettings { get; set; }
        string ProxyHost { get; set;}
        int ProxyPort { get; set; }
        string Domain { get; set; }
        string User { get; set; }
        string Password { get; set; }

        NetworkCredential Credentials { get; }
        IWebProxy Proxy { get; }
    }
}
