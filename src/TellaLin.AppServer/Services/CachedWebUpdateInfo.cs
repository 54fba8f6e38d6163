/*
 * Wraps another IWebUpdateService and keeps its WebUpdateInfo in a static cache shared by all
 * instances, with a one-hour absolute expiry. While a non-null result is cached, the wrapped
 * service is not called.
 */
using System;
using PrilaVia.Utils;

namespace TellaLin.AppServer.Services
{
    public class CachedWebUpdateInfo : IWebUpdateService
    {
        private static readonly Cache UpdateInfoCache = new Cache(typeof(CachedWebUpdateInfo));

        private readonly IWebUpdateService service;

        public CachedWebUpdateInfo(IWebUpdateService service)
        {
            this.service = service;   
        }

        private IWebUpdateService Service
        {
            get { return service; }
        }

        public bool IsUpdateAvailable(out WebUpdateInfo updateInfo)
        {
            updateInfo = UpdateInfoCache.Get("WebUpdateInfo") as WebUpdateInfo;
            if (updateInfo != null)
            {
                var version = GetType().Assembly.GetName().Version;
                var cmp = updateInfo.CompareTo(version);
                return cmp > 0;
            }
           
            var result = Service.IsUpdateAvailable(out updateInfo);
            // A null result still leads to a service call next time, because the hit test above
            // needs a non-null value.
            UpdateInfoCache.Insert("WebUpdateInfo", updateInfo, DateTime.Now.AddHours(1), Cache.NoSlidingExpiration);

            return result;
        }
    }
}
