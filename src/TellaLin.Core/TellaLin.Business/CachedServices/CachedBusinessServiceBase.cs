/*
 * Wraps a service implementation together with a Cache, for services that add caching on top of
 * it. The constructor stores the service and uses the given cache, or else builds a new one from
 * the concrete runtime type. Cache keys for one database all begin with "DB <name>,", so
 * RemoveFromCache can drop every entry of one connection in a single pass. StartUpPath is worked
 * out on first use and then kept.
 */
using System;
using System.IO;
using PrilaVia.Utils;
using TellaLin.Common;
using TellaLin.Interfaces.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.CachedServices
{

  public class CachedBusinessServiceBase<TServiceInterface> where TServiceInterface: ITellaLinService
  {
    public CachedBusinessServiceBase(TServiceInterface serviceImpl, Cache cacheToUse = null)
    {
      Service = serviceImpl;
      Cache = cacheToUse ?? new Cache(GetType());
    }

    protected Cache Cache
    {
      get; set;
    }

    protected TServiceInterface Service { get; }
    protected string StartUpPath
    {
      get
      {
        if (!string.IsNullOrEmpty(this.startUpPath))
          return this.startUpPath;
        
        var path = Path.GetDirectoryName(GetType().Assembly.CodeBase.Replace(@"file:///", "").Replace("/", @"\"));
        
        // Drops a trailing \bin folder, e.g. C:\App\bin becomes C:\App, so the path names the
        // application folder and not its bin folder.
        if (path.EndsWith(@"\bin"))
            path = path.Substring(0, path.Length - 4);
        
        var uri = new Uri(path);
        
        this.startUpPath = uri.LocalPath;

        return this.startUpPath;
      } 
    }
    private string startUpPath;
    
    public ConnectionFailed OnConnectionFailed {
      get { return this.Service.OnConnectionFailed; }
      set
      {
        var service = this.Service;
        service.OnConnectionFailed = value;
      }
    }

    // ReSharper disable once InconsistentNaming
    protected static string CacheDBKey(ITellaLinConnection connection)
    {
      // The trailing comma keeps names apart when matching by prefix: keys starting "DB Main," do
      // not match "DB Main2,".
      return "DB " + connection.HardenedDisplayName + ",";
    }

    protected void RemoveFromCache(ITellaLinConnection connection)
    {
      this.Cache.RemoveWithCheck<object>((key, value) => key.StartsWith(CacheDBKey(connection)));
    }
  }

  
}
