/*
 * Pairs a module name with its URL; Clone returns a new instance with both strings, which is a
 * full copy because strings are immutable.
 */
namespace TellaLin.Module.Infrastructure.Configuration
{
    using System;

    public class ModuleUrl: ICloneable
    {
        public string Module { get; set; }
        public string Url { get; set; }

        #region Implementation of ICloneable

        public object Clone()
        {
            return new ModuleUrl
                   {
                       Module = this.Module,
                       Url = Url
                   };
        }

        #endregion
    }
}
