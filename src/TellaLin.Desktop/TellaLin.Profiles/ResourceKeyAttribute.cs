using System;

namespace TellaLin.Profiles
{
    /// <summary>
    /// Kind of a localised resource.
    /// </summary>
    public enum Resource
    {
        LocalizedString
    }

    /// <summary>
    /// Names the locale entry (section, key) and the default text of a resource enum member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ResourceKeyAttribute : Attribute
    {
        public ResourceKeyAttribute(string section, string key, string defaultText, Resource kind)
        {
            Section = section;
            Key = key;
            DefaultText = defaultText;
            Kind = kind;
        }

        public string Section { get; private set; }

        public string Key { get; private set; }

        public string DefaultText { get; private set; }

        public Resource Kind { get; private set; }
    }
}
