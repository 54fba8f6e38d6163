/*
 * Exposes business settings kept in an injected registry, reading each by key with a fallback: the
 * module path falls back to an empty string and the SQL timeout to 300.
 */
using PrilaVia.Utils.Registry;

namespace TellaLin.Business.Config
{
    public class TpBusinessConfiguration : Module.Infrastructure.Configuration.ITpBusinessConfiguration
    {
        private IRegistry Registry { get; set; }

        public TpBusinessConfiguration(IRegistry registry)
        {
            Registry = registry;
        }

       public string ModulePath
        {
            get { return Registry.GetValue<string>("ModulePath",string.Empty);}
            // The setter writes under the same key the getter reads, so both share one registry
            // entry.
            set { Registry.SetValue<string>("ModulePath", value); }
        }

        /// <summary>
        /// Seconds a command may run, as the clients' SqlTimeout entry.
        /// </summary>
        public int DefaultSqlTimeout => Registry.GetValue("SqlTimeout", 300);
     
    }
}
