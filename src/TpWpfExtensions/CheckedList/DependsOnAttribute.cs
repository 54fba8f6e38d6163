using System;

namespace TellaLin.Wpf.Common.UI.CheckedList
{
    /// <summary>
    /// Names the properties a computed property is derived from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DependsOnAttribute : Attribute
    {
        public DependsOnAttribute(params string[] propertyNames)
        {
            PropertyNames = propertyNames;
        }

        public string[] PropertyNames { get; }
    }
}
