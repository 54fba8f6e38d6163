/*
 * Plain key/value holder implementing IAppSetting by adding a string Key and Value to EntityStub.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Common.DataAccess;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    public class AppSettingStub : EntityStub, IAppSetting
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
