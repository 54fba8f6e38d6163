/*
 * Represents one tenant entry: customer token, base URL, module URLs and a database connection
 * string kept AES-encrypted in ConnectionStringCrypted and decrypted into CachedConnectionString.
 * The key and IV are derived from CryptKey in the ApplicationServer section of TellaLin.ini. When
 * that value is empty, they come from the host name and its first address, so stored ciphertext
 * only decrypts where the same key is derived. Setting the plain string encrypts it, setting the
 * ciphertext decrypts it, and JSON loading accepts either a plain ConnectionString or
 * ConnectionStringCrypted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Registry;

using Newtonsoft.Json;

using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.DatabaseProvider;


namespace TellaLin.Core.Wcf.Client.Mandant
{
	/// <summary>
	///     One database connection mapping Konfiguration
	/// </summary>
	[Serializable]
	public class MandantenConfiguration : IMandantenConfiguration, ICloneable
	{
		#region Ctor

		public MandantenConfiguration()
		{
		}

		/// <summary>
		/// Builds an SQL Server connection string from the parts and stores it through the
		/// encrypting ConnectionString setter.
		/// </summary>
		public MandantenConfiguration(string token, string applicationUrl, string sqlServer, string database, string userName, string password)
			: this()
		{
			CustomerToken = token;
			ApplicationBaseUrl = applicationUrl;
			var tpSqlConnection = new TellaLinConnection
			{
				ServerName = sqlServer,
				DatabaseName = database,
				UserName = userName,
				Password = password,
				TpDatabaseType = TpDatabaseType.MSSqlServer
			};

			ConnectionString = tpSqlConnection.ConnectionString;
		}

		/// <summary>
		/// Used by Clone. The connection string passes through the getter and setter, so it is
		/// decrypted and encrypted again, and each ModuleUrl is cloned. A source without module
		/// URLs gets the placeholders from the getter.
		/// </summary>
		private MandantenConfiguration(MandantenConfiguration config) : this()
		{
			CustomerToken = config.CustomerToken;
			ApplicationBaseUrl = config.ApplicationBaseUrl;
			ConnectionString = config.ConnectionString;
			ModuleUrls = config.ModuleUrls.Select(m => m.Clone() as ModuleUrl).ToList();
		}

		#endregion Ctor

		#region Interface ICloneable

		public object Clone()
		{
			return new MandantenConfiguration(this);
		}

		#endregion Interface ICloneable

		#region Implementation of IMandantenConfiguration

		/// <summary>
		///     Gets and Sets the ApplictionBaseUrl.
		/// </summary>
		public string ApplicationBaseUrl
		{
			get => applicationBaseUrl;
			set => applicationBaseUrl = value?.TrimEnd('/');
		}

		/// <summary>
		///     Gets and Sets the CustomerToken.
		/// </summary>
		public string CustomerToken { get; set; }

		// entschlüsselter Connectionstring
		[JsonIgnore]
		public string CachedConnectionString { get; set; }

		// entschlüsselter Connectionstring, wird nur gelesen und nie geschrieben
		[JsonProperty("ConnectionString")]
		private string ReadOnlyJsonConnectionString { set => CachedConnectionString = value; }

		// entschlüsselter Connectionstring
		[JsonIgnore]
		public string ConnectionString
		{
			get
			{
				// A cached plain value wins. Without one, ConnectionStringCrypted is decrypted on
				// every read, and a null or undecryptable ciphertext yields an empty string.
				if(!string.IsNullOrEmpty(CachedConnectionString))
				{
					// entschlüsselt
					return CachedConnectionString;
				}

				GetAESKeyAndVector(out var key, out var vector);
				return this.Decrypt(ConnectionStringCrypted, key, vector);
			}
			set
			{
				// Encrypting null fails and yields an empty string, which the
				// ConnectionStringCrypted setter ignores, so the previous ciphertext and cache
				// stay in place.
				GetAESKeyAndVector(out var key, out var vector);
				ConnectionStringCrypted = this.Encrypt(value, key, vector);
			}
		}

		// verschlüsselte Connectionstring
		public string ConnectionStringCrypted
		{
			get => connectionStringCrypted;
			set
			{
				// Assigning null or empty keeps the current ciphertext and cache.
				if(string.IsNullOrEmpty(value))
				{
					return;
				}

				connectionStringCrypted = value;
				GetAESKeyAndVector(out var key, out var vector);
				// Decrypting right away fills the cache, so later reads of ConnectionString need
				// no further decryption. A failed decryption leaves an empty cache, and the getter
				// then tries again.
				CachedConnectionString = this.Decrypt(value, key, vector);
			}
		}

		public List<ModuleUrl> ModuleUrls
		{
			// Created on first read, with a null-Url placeholder for each known module.
			get => moduleUrls ?? (moduleUrls = knownModules.Select(km => new ModuleUrl { Module = km, Url = null }).ToList());

			set => moduleUrls = value;
		}

		public static string[] KnownModules => knownModules;

		public void RemoveEmptyModuleUrls()
		{
			// On a list never read before, the getter first creates the placeholders and this then
			// removes them all, leaving an empty list that the getter no longer replaces.
			this.ModuleUrls.RemoveAll(m => string.IsNullOrEmpty(m.Url));
		}

		public void ExtendWithEmptyModuleUrls()
		{
			foreach(var knownModule in knownModules)
			{
				// Only adds modules that have no entry at all; a module already present keeps its
				// Url.
				if(this.ModuleUrls.All(m => m.Module != knownModule))
				{
					this.ModuleUrls.Add(new ModuleUrl { Module = knownModule, Url = null });
				}
			}
		}

		#endregion Implementation of IMandantenConfiguration

		#region privats

		private string Encrypt(string data, byte[] aesKey, byte[] aesVector)
		{
			using(var aes = new AesCryptoServiceProvider())
			{
				try
				{
					// Encodes the text as UTF-16 and returns Base64. On failure the exception is
					// logged and an empty string is returned instead.
					var unicode = new UnicodeEncoding();
					var bytes = unicode.GetBytes(data);
					var cipherText = aes.CreateEncryptor(aesKey, aesVector).TransformFinalBlock(bytes, 0, bytes.Length);
					return Convert.ToBase64String(cipherText);
				}
				catch(Exception ex)
				{
					IoC.TechLogService.LogException(this.GetType(), ex);
				}

				return string.Empty;
			}
		}

		private string Decrypt(string data, byte[] aesKey, byte[] aesVector)
		{
			using(var aes = new AesCryptoServiceProvider())
			{
				try
				{
					var unicode = new UnicodeEncoding();
					// Expects the UTF-16 and Base64 form that Encrypt produces; any failure,
					// including a wrong key, is logged and gives an empty string.
					var cipherText = Convert.FromBase64String(data);
					var bytes = aes.CreateDecryptor(aesKey, aesVector).TransformFinalBlock(cipherText, 0, cipherText.Length);
					var text = unicode.GetString(bytes);
					return text;
				}
				catch(Exception ex)
				{
					IoC.TechLogService.LogException(this.GetType(), ex);
				}

				return string.Empty;
			}
		}

		private class AppServerSection : RegistryBase
		{
			public AppServerSection() : base(Environment.SpecialFolder.CommonApplicationData, @"TellaLin\TellaLin.ini", "ApplicationServer", true)
			{ }
		}

		// gibt bei Änderung des Hostnamens einen kryptischen Schlüssel aus. Kann zur Laufzeit nicht mehr entschlüsselt werden
		private void GetAESKeyAndVector(out byte[] aesKey, out byte[] vectorKey)
		{
			// Read from TellaLin.ini on every call, so a changed CryptKey applies to the next
			// encryption or decryption.
			var strOriginalKey = this.CryptKey;
			if(string.IsNullOrEmpty(strOriginalKey))
			{
				var host = Dns.GetHostName();
				var ip = Dns.GetHostEntry(host);
				// The address bytes serve as salt. An IPv4 address has four bytes, which are
				// copied twice to reach the eight bytes Rfc2898DeriveBytes needs: a,b,c,d becomes
				// a,b,c,d,a,b,c,d.
				var key = ip.AddressList[0].GetAddressBytes();
				var nBytes = key.Length;
				if(nBytes < 8)
				{
					Array.Resize(ref key, nBytes * 2);
					Array.Copy(key, 0, key, nBytes, nBytes);
				}

				var pbkdf1 = new Rfc2898DeriveBytes(host, key);
				// Key and IV come from one derived stream: the first 32 bytes form the AES-256 key
				// and the next 16 the IV.
				aesKey = pbkdf1.GetBytes(32);
				vectorKey = pbkdf1.GetBytes(16);
				return;
			}

			// A short key is doubled until it has at least eight characters: abc becomes abcabc,
			// then abcabcabcabc.
			while(strOriginalKey.Length < 8)
			{
				strOriginalKey += strOriginalKey;
			}

			var originalKey = Encoding.UTF8.GetBytes(strOriginalKey);
			if(originalKey.Length < 8)
			{
				throw new ApplicationException("Crypt Key is not small");
			}

			var salt = new byte[8];
			Array.Copy(originalKey, originalKey.Length - 8, salt, 0, 8);
			// The key string is the password and its own UTF-8 bytes are the salt.
			var pbkdf2 = new Rfc2898DeriveBytes(strOriginalKey, originalKey);
			aesKey = pbkdf2.GetBytes(32);
			vectorKey = pbkdf2.GetBytes(16);
		}

		#endregion privats

		#region Fields

		/// <summary>
		/// Empty when the ApplicationServer section has no CryptKey, which switches key derivation
		/// to the host-based path.
		/// </summary>
		public string CryptKey => this.appServerSection.GetValue<string>(nameof(this.CryptKey), string.Empty);
		private string applicationBaseUrl;
		private List<ModuleUrl> moduleUrls;
		private string connectionStringCrypted;
		/// <summary>
		/// The seven modules that get placeholders; TellaLin.ini is searched for each one as the
		/// module name plus Url.
		/// </summary>
		private static readonly string[] knownModules = new[] { "Attendance", "Calendar", "Online", "Cutter", "SelfService", "Sync", "BI" };
		private AppServerSection appServerSection = new AppServerSection();
		#endregion Fields
	}
}
