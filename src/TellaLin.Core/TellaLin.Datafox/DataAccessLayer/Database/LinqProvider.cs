/*
 * Exposes the application's tables as LINQ queryables, each built by one shared ObjectMapper. The
 * mapper is either built in the constructor from an ITellaLinConnection or created on first use of
 * Mapper from Connection. Dispose releases the mapper. Later property access builds a fresh one
 * from Connection.
 */
using System;
using System.Linq;

using PrilaVia.Data;
using PrilaVia.Data.Linq;
using PrilaVia.Data.Util;

using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
	public class LinqProvider : DatafoxDataAccessBase, IDisposable
	{
		/// <summary>
		/// Null until a constructor or the Mapper getter assigns it. Dispose resets it to null.
		/// </summary>
		protected ObjectMapper mapper;

		#region Construction

		public LinqProvider(ITellaLinConnection connection) => mapper = CreateMapper( connection );

		/// <summary>
		/// Leaves both mapper and Connection null. Connection has a protected setter, so only a
		/// derived class can supply one.
		/// </summary>
		public LinqProvider()
		{
		}

		/// <summary>
		/// Defers mapper creation: the first Mapper access builds it from this connection.
		/// </summary>
		public LinqProvider( DatabaseConnection connection ) => Connection = connection;

		/// <summary>
		///     Disposable context for LINQ to SQL queries
		/// </summary>
		public virtual ObjectMapper Mapper
				=> mapper ?? ( mapper = OBM.CreateMapper( Connection ) );

		~LinqProvider() => Dispose( false );

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		protected virtual void Dispose( bool b )
		{
			// Returning early on null makes a second Dispose call, or a call before any query, do
			// nothing.
			if ( mapper == null ) { return; }
			mapper.Dispose();
			mapper = null;
		}

		#endregion Construction

		public DatabaseConnection Connection { get; protected set; }

		public IQueryable<Device> Devices
		{
			get { return Mapper.Query<Device>(); }
		}
		public IQueryable<Transponder> Transponders
		{
			get { return Mapper.Query<Transponder>(); }
		}

		/// <summary>
		/// Link tables pass their table name explicitly, unlike the plain entity sets.
		/// </summary>
		public IQueryable<LinkBridge<Transponder, Device>> TransponderValidDevices
		{
			get { return Mapper.Query<LinkBridge<Transponder, Device>>( "DF_TRANSPONDER_DEVICE" ); }
		}

		public IQueryable<ArchiveTableSet> ArchiveTableSets
		{
			get { return Mapper.Query<ArchiveTableSet>(); }
		}

		public IQueryable<Infotext> Infotexts
		{
			get { return Mapper.Query<Infotext>(); }
		}

		public IQueryable<LinkBridge<Infotext, TellaLin.Common.DataAccess.User>> InfotextUsers
		{
			get { return Mapper.Query<LinkBridge<Infotext, TellaLin.Common.DataAccess.User>>( "DF_INFOS_USERS" ); }
		}
		public IQueryable<LinkBridge<Infotext, Device>> InfotextDevices
		{
			get { return Mapper.Query<LinkBridge<Infotext, Device>>( "DF_INFOS_DEVICE" ); }
		}

		public IQueryable<DeviceLog> DeviceLogs
		{
			get { return Mapper.Query<DeviceLog>(); }
		}

		public IQueryable<DatafoxSettings> DatafoxSettings
		{
			get { return Mapper.Query<DatafoxSettings>(); }
		}

		public IQueryable<AppSettingDbo> AppSettingDbos
		{
			get { return Mapper.Query<AppSettingDbo>(); }
		}
		public IQueryable<TellaLin.Common.DataAccess.User> Users
		{
			get { return Mapper.Query<TellaLin.Common.DataAccess.User>(); }
		}
	}
}
