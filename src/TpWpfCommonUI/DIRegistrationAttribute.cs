using System;

namespace TellaLin.Wpf.Common.UI
{
    /// <summary>Names the type the dependency injection kernel binds for the marked view model.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DIRegistrationAttribute : Attribute
    {
        public DIRegistrationAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }
}
