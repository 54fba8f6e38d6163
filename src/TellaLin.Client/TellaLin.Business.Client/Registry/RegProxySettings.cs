/*
 * Holds proxy settings from the "WebUpdate" section, shared with RegWebUpdate under other keys,
 * and turns them into an IWebProxy with credentials. Values are read once in the constructor and
 * written back only by Save. The password stays encoded in Pwd through Crypt.
 */
using System.Net;
using IxriTra;
using TellaLin.UIDataModel.Settings;

namespace TellaLin.Business.Client.Registry
{
	public class RegProxySettings : RegistryBase, IRegProxySettings
	{
		private bool useProxySettings;
		private string proxyHost;
		private string domain;
		private string user;
		private string password;
		private int proxyPort;
		private readonly Crypt crypting = new Crypt();
		private const string DB_KEY = "<proxy-key>";

	    public RegProxySettings() : base("WebUpdate")
		{
			ReadEntries();
		}

		public NetworkCredential Credentials
		{
			// With proxy settings off this returns empty credentials, not null.
			get { return !UseProxySettings ? new NetworkCredential() : new NetworkCredential(User, Password, Domain); }
		}

	    public IWebProxy Proxy
		{
			get
			{
				// Off means the system default proxy. On builds a proxy from host and port that
				// carries the stored user, password and domain.
				if (!UseProxySettings)
					return WebRequest.DefaultWebProxy;
				var proxy = new WebProxy(ProxyHost, ProxyPort);
				(proxy as IWebProxy).Credentials = Credentials;
				return proxy;
			}
		}

		public bool UseProxySettings
		{
			get { return useProxySettings; }
			set { useProxySettings = value; }
		}

		public string ProxyHost
		{
			get { return proxyHost; }
			set { proxyHost = value; }
		}

		public int ProxyPort
		{
			get { return proxyPort; }
			set { proxyPort = value; }
		}

		public string Domain
		{
			get { return domain; }
			set { domain = value; }
		}

		public string User
		{
			get { return user; }
			set { user = value; }
		}

		public string Password
		{
			get { return password; }
			set { password = value; }
		}

		protected void ReadEntries()
		{
			domain = GetString("Domain");
			user = GetString("User");
			// Pwd holds hex, which is turned into binary and passed through the keyed transform
			// Save applied in the other direction.
			password = crypting.BinaryTransform(DB_KEY, crypting.HexToBin(GetString("Pwd")));
			useProxySettings = GetBoolean("UseProxy");
			proxyHost = GetString("ProxyHost");
			// Port 80 is used when none is stored.
			proxyPort = GetInteger("ProxyPort", 80);
		}

		public void Save()
		{
			SetString("Domain", domain);
			SetString("User", user);
			SetString("Pwd", crypting.BinToHex(crypting.BinaryTransform(DB_KEY, password)));
			SetBoolean("UseProxy", useProxySettings);
			SetString("ProxyHost", proxyHost);
			SetInteger("ProxyPort", proxyPort);
		}
	}
}
