using System;
using System.Linq;
using System.Reflection;

namespace TellaLin.Enums.Core
{
    /// <summary>
    /// Where a described member is shown.
    /// </summary>
    public enum UIAttributeUsage
    {
        Both
    }

    /// <summary>
    /// Display text of an enum member or property: the static string property named by the key on
    /// the resource class, or the key itself when there is no resource class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class UIDescriptionAttribute : Attribute
    {
        public UIDescriptionAttribute(Type resourceType, string key, UIAttributeUsage usage) : this(resourceType, key, (string)null) { }

        public UIDescriptionAttribute(Type resourceType, string key, string accessPermission)
        {
            ResourceType = resourceType;
            Key = key;
            AccessPermission = accessPermission;
        }

        public Type ResourceType { get; }
        public string Key { get; }
        public string AccessPermission { get; }
        public string Group { get; set; }
        public bool IsDefault { get; set; }
        public string StringFormat { get; set; }
        public string ToolTip { get; set; }

        public string Description =>
            ResourceType?.GetProperty(Key, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null) as string ?? Key;

        /// <summary>
        /// False when <paramref name="value"/> is no member of an enum <paramref name="type"/> with a description.
        /// </summary>
        public static bool GetDisplayValue(Type type, object value, out string displayValue)
        {
            displayValue = null;
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || !type.IsEnum)
                return false;
            var attribute = type.GetField(Enum.GetName(type, value) ?? "")?.GetCustomAttributes(typeof(UIDescriptionAttribute), false)
                .OfType<UIDescriptionAttribute>().FirstOrDefault();
            displayValue = attribute?.Description;
            return attribute != null;
        }
    }
}
