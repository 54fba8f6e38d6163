using System;
using System.Linq;

namespace TellaLin.Dao.Settings
{
    public static class UserSalaryExportHelper
    {
        /// <summary>
        /// The global export settings, overridden by each value the user has set (not null, not empty)
        /// </summary>
        public static IGlobalSalaryExport MergeDefaults(IUserSalaryExport userExport, IGlobalSalaryExport globalExport)
        {
            var merged = new GlobalSalaryExportStub();
            CopyValues(globalExport, typeof(IGlobalSalaryExport), merged);
            foreach (var property in AllProperties(typeof(IUserSalaryExport)))
            {
                var target = typeof(GlobalSalaryExportStub).GetProperty(property.Name);
                var value = property.GetValue(userExport);
                if (target != null && value != null && !"".Equals(value))
                {
                    target.SetValue(merged, value);
                }
            }
            return merged;
        }

        /// <summary>
        /// Copies the values of the properties of the interface (and its bases) to the same-named properties of the target
        /// </summary>
        public static void CopyValues(object source, Type sourceInterface, object target)
        {
            if (source == null)
            {
                return;
            }
            foreach (var property in AllProperties(sourceInterface))
            {
                target.GetType().GetProperty(property.Name)?.SetValue(target, property.GetValue(source));
            }
        }

        private static System.Collections.Generic.IEnumerable<System.Reflection.PropertyInfo> AllProperties(Type type)
        {
            return new[] { type }.Concat(type.GetInterfaces()).SelectMany(t => t.GetProperties());
        }
    }
}
