/*
 * Exposes named bitmaps from the assembly's embedded resources by looking up each property's name
 * through one shared ResourceManager.
 */
using System.Drawing;
using System.Resources;

namespace TellaLin.Profiles.Properties
{
    /// <summary>The program's images (blank placeholders), read from Properties/Resources.resx.</summary>
    internal static class Resources
    {
        private static readonly ResourceManager ResourceManager = new ResourceManager("TellaLin.Profiles.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// GetObject returns null for an unknown name, which the cast passes on as a null Bitmap.
        /// </summary>
        private static Bitmap Get(string name) => (Bitmap)ResourceManager.GetObject(name);

        internal static Bitmap NewCardHS => Get(nameof(NewCardHS));

        internal static Bitmap TellaLinWatcher => Get(nameof(TellaLinWatcher));

        internal static Bitmap User => Get(nameof(User));
    }
}
