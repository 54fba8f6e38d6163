/*
 * Carries only a Version value, which the attribute maps onto the AppVersion.Version property.
 */
using PrilaVia.Data.Projection.Attributes;
using TellaLin.Common.DataAccess;

namespace TellaLin.Dao
{
    public class AppVersionProjection
    {
        private string version;

        [ProjectOntoProperty(typeof(AppVersion), "Version")]
        public string Version
        {
            get { return version; }
            set { version = value; }
        }
    }
}
