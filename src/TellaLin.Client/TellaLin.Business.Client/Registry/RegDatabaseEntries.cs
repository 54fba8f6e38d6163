/*
 * Keeps a most-recent-first list of up to ten connection strings, stored encoded under Connection,
 * Connection1 … Connection9 of one registry section. A constructor reads the list and can move a
 * new string to the front. Callers then read or edit Connections, and Save writes each entry back
 * by position through Encode.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.Registry;
using IxriTra;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.Client.Registry
{
	public class RegDatabaseEntries
	{
		private const string DB_KEY = "<database-key>";

		public const int MAX_ENTRIES = 10;

		readonly List<string> connection = new List<string>();

	    private IRegistry registry;
	    private IRegistry Registry
	    {
	        // Created on first use for the "Database" section when no registry was passed in. This
	        // also fills the field that ReadEntries reads directly for SqlTimeout.
	        get { return registry ?? (registry = new RegistryBase("Database")); }
	        set { registry = value; }
	    }

		public RegDatabaseEntries(IRegistry registry = null)
		{
            Registry = registry;
            ReadEntries();
		}

		public RegDatabaseEntries(ITellaLinConnection copy, IRegistry registry = null)
		{
            Registry = registry;
            var connectionString = copy.ConnectionString;
			// Any stored copy of the new string is skipped while reading, so it is not listed
			// twice. Example: ten slots stored and a new string gives nine kept entries plus the
			// new one at index 0.
			ReadEntries(connectionString);
			if (connection.Count == MAX_ENTRIES)
				connection.RemoveAt(9);
			if (!string.IsNullOrEmpty(connectionString))
				connection.Insert(0, connectionString);
		}

		public string Connection
		{
			get { return connection.FirstOrDefault(); }
		}

		public List<string> Connections
		{
			get { return connection; }
		}

		public int DefaultSqlTimeout { get; private set; }

		private void ReadEntries(string unwanted = null)
		{
			// Going from 9 down to 1 and inserting at the front leaves Connection1…Connection9 in
			// order. The unnumbered key is then put ahead of them.
			for (var i = MAX_ENTRIES - 1; i >= 1; i--)
			{
				var conn = GetConnection(i);
				if (!string.IsNullOrEmpty(conn) && unwanted != conn)
					connection.Insert(0, conn);
			}
			{
				var conn = GetConnection();
				if (!string.IsNullOrEmpty(conn) && unwanted != conn)
					connection.Insert(0, conn);
			}
		    // Read but never written by Save; 300 is used when no value is stored.
		    DefaultSqlTimeout = registry.GetValue("SqlTimeout", 300);
		}

		private string GetConnection(int? number = null)
		{
			var subKey = number.HasValue ? number.ToString() : string.Empty;
			var value = Registry.GetValue<string>(string.Format("Connection{0}", subKey), string.Empty);
			if (string.IsNullOrEmpty(value))
				return string.Empty;
			return Decode(value);
		}

		private void SetConnection(string connectionString, int? number = null)
		{
			var subKey = number.HasValue ? number.ToString() : string.Empty;
			var value = Encode(connectionString);
			Registry.SetValue(string.Format("Connection{0}", subKey), value);
		}

		internal static string Encode(string connectionString)
		{
			var crypt = new Crypt();
			return crypt.BinToHex(crypt.BinaryTransform(DB_KEY, connectionString));
		}

		internal static string Decode(string encodedConnection)
		{
			var crypt = new Crypt();
			// Applies Encode's steps in the opposite order: hex to binary first, then the keyed
			// transform.
			return crypt.BinaryTransform(DB_KEY, crypt.HexToBin(encodedConnection));
		}

		public void Save()
		{
			// Index 0 goes to the unnumbered key and index n to Connection{n}. Slots past the
			// list's count keep what they held.
			var counter = 0;
			foreach (var conn in connection)
			{
				SetConnection(conn, counter > 0 ? counter : (int?) null);
				counter++;
			}
		}
	}
}
