using System;

namespace TellaLin.Core.Services.Core
{
    /// <summary>
    /// Names the type a service parameter carries over the wire; a marker only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class ReferencedTypeAttribute : Attribute
    {
        public ReferencedTypeAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }

    /// <summary>
    /// Marks a constructor parameter the container may fill; a marker only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InjectableAttribute : Attribute
    {
    }
}

namespace System.Diagnostics.CodeAnalysis
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property)]
    internal sealed class AllowNullAttribute : Attribute
    {
    }
}

namespace System.Runtime.CompilerServices
{
    internal static class IsExternalInit
    {
    }
}
