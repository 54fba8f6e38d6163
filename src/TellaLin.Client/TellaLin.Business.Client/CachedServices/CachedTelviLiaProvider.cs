/*
 * Wraps an ITelviLiaProvider and passes most calls straight to it, but keeps three values in the
 * base class's Cache: the client settings, the default SQL timeout and the default connection.
 * Each of these reads checks the cache first. On a miss it fetches the value from the wrapped
 * service and stores it. Saving client settings or a connection writes through to the service,
 * then removes the cached key so the next load fetches again.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Forms;
using PrilaVia.Utils;
using TellaLin.ClientInterfaces.ConfigurationProvider;
using TellaLin.Enums.Configuration;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.UIDataModel.Grids;
using TellaLin.UIDataModel.Reports;
using TellaLin.UIDataModel.Settings;
using TellaLin.ClientInterfaces.Core;
using System.Windows;
using Ninject;

namespace TellaLin.Business.Client.CachedServices
{
	public class CachedTelviLiaProvider :
			CachedBusinessServiceBase<ITelviLiaProvider>,
			ITelviLiaProvider,
			ITellaLinService
	{
		/// <summary>
		/// Cache keys, one per cached value; DEFAULT_CONNECTION is also removed by SaveConnection
		/// and ResetDefaultConnection.
		/// </summary>
		private const string DEFAULT_CONNECTION = "DefaultConnection";
		private const string DEFAULT_TIMEOUT = "Timeout";
		private const string CLIENT_SETTINGS = "ClientSettings";

		/// <summary>
		/// Passed after NoAbsoluteExpiration for client settings and the SQL timeout only; the
		/// default connection is inserted with Cache.NoSlidingExpiration instead.
		/// </summary>
		private static readonly TimeSpan EXPIRATION_FOR_CONNECTION = TimeSpan.FromMinutes(5);

		/// <summary>
		/// Ninject calls this constructor; the injected provider becomes the base class's Service,
		/// which every member below delegates to.
		/// </summary>
		[Inject]
		public CachedTelviLiaProvider(ITelviLiaProvider nonChachedService)
			: base(nonChachedService)
		{
		}

		#region ITelviLiaProvider Members

		public string GetLogonName()
		{
			return Service.GetLogonName();
		}

		public void GetTimeSheetColumns(out TimeSheetColumns columns, out TimeSheetColumn sortColumn, out int sortOrder)
		{
			Service.GetTimeSheetColumns(out columns, out sortColumn, out sortOrder);
		}
		public void SetTimeSheetColumns(TimeSheetColumns columns, TimeSheetColumn sortColumn, int sortOrder)
		{
			Service.SetTimeSheetColumns(columns, sortColumn, sortOrder);
		}

		public void SaveFormPositioning(Form form)
		{
			Service.SaveFormPositioning(form);
		}

		public void RestoreFormPositioning(Form form)
		{
			Service.RestoreFormPositioning(form);
		}

		public void SaveWindowPositioning(Window window)
		{
			Service.SaveWindowPositioning(window);
		}

		public void RestoreWindowPositioning(Window window)
		{
			Service.RestoreWindowPositioning(window);
		}

		public IRegTpClientSettings LoadRegTpClientSettings()
		{
			// Hit returns the stored object cast back to the interface; miss asks the service and
			// caches its answer.
			if (Cache.Contains(CLIENT_SETTINGS))
				return (IRegTpClientSettings)Cache.Get(CLIENT_SETTINGS);
			else
			{
				IRegTpClientSettings result = Service.LoadRegTpClientSettings();
				Cache.Insert(CLIENT_SETTINGS, result, Cache.NoAbsoluteExpiration, EXPIRATION_FOR_CONNECTION);
				return result;
			}
		}
		public void SaveRegTpClientSettings(IRegTpClientSettings settings)
		{
			Service.SaveRegTpClientSettings(settings);
			// The key is removed only after the save returns, so if the save throws, the earlier
			// cached settings stay in place.
			Cache.Remove(CLIENT_SETTINGS);
		}
		public IRegProxySettings LoadRegProxySettings()
		{
			return Service.LoadRegProxySettings();
		}

		public void SaveRegProxySettings(IRegProxySettings regProxySettings)
		{
			Service.SaveRegProxySettings(regProxySettings);
		}

		public PageSettings LoadPageSettings(bool isLandscape)
		{
			return Service.LoadPageSettings(isLandscape);
		}

		public void SavePageSettings(PageSettings pageSettings)
		{
			Service.SavePageSettings(pageSettings);
		}

		public List<ReportElement> SearchReports()
		{
			return Service.SearchReports();
		}

		public int DefaultSqlTimeout
		{
			get
			{
				// The timeout is stored as an object, so the hit path unboxes it with an int cast.
				if (Cache.Contains(DEFAULT_TIMEOUT))
					return (int)Cache.Get(DEFAULT_TIMEOUT);
				else
				{
					int result = Service.DefaultSqlTimeout;
					Cache.Insert(DEFAULT_TIMEOUT, result, Cache.NoAbsoluteExpiration, EXPIRATION_FOR_CONNECTION);
					return result;
				}
			}
		}

		public ITellaLinConnection GetDefaultConnection()
		{
			if (Cache.Contains(DEFAULT_CONNECTION))
				return (ITellaLinConnection)Cache.Get(DEFAULT_CONNECTION);
			else
			{
				ITellaLinConnection result = Service.GetDefaultConnection();
				// Stored without any expiration, so it stays until SaveConnection or
				// ResetDefaultConnection removes it.
				Cache.Insert(DEFAULT_CONNECTION, result, Cache.NoAbsoluteExpiration, Cache.NoSlidingExpiration);
				return result;
			}
		}

		public void SaveConnection(ITellaLinConnection connnection)
		{
			Service.SaveConnection(connnection);
			Cache.Remove(DEFAULT_CONNECTION);
		}

		public List<ITellaLinConnection> GetLastConnections()
		{
			return Service.GetLastConnections();
		}

		public void ResetDefaultConnection()
		{
			// Only drops the cached entry; nothing is written, and the next GetDefaultConnection
			// asks the service again.
			Cache.Remove(DEFAULT_CONNECTION);
		}

		#endregion

		/// <summary>
		/// Neither tip method is cached; each call goes to the wrapped service.
		/// </summary>
		public void HideTipResource(TipResources resources)
		{
			Service.HideTipResource(resources);
		}

		public bool  IsTipResourceVisible(TipResources resources)
		{
			return Service.IsTipResourceVisible(resources);
		}
	}//Ende Class CachedTelviLiaProvider
}//Ende Namespace TellaLin.Business.Client.CachedServices
