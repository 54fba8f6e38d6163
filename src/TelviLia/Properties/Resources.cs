/*
 * Gives typed access to the bitmaps embedded with the program. Each property looks its resource up
 * by its own name on every call, through one shared ResourceManager, and casts the result to
 * Bitmap. Nothing is cached in this class, so every get goes back to the ResourceManager.
 */
using System.Drawing;
using System.Resources;

namespace TellaLin.TelviLia.Properties
{
    /// <summary>The program's images (blank placeholders), read from Properties/Resources.resx.</summary>
    internal static class Resources
    {
        /// <summary>
        /// The base name must equal the embedded resource's full name, namespace plus file name
        /// without .resx. If it doesn't, the first lookup throws MissingManifestResourceException.
        /// </summary>
        private static readonly ResourceManager ResourceManager = new ResourceManager("TellaLin.TelviLia.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// A missing entry comes back null and passes through the cast as null. An entry that is
        /// not a Bitmap throws InvalidCastException. Lookups use the current UI culture.
        /// </summary>
        private static Bitmap Get(string name) => (Bitmap)ResourceManager.GetObject(name);

        /// <summary>
        /// nameof ties each key to its property name, so renaming a property also requires renaming
        /// the .resx entry.
        /// </summary>
        internal static Bitmap CopyHS => Get(nameof(CopyHS));

        internal static Bitmap CutHS => Get(nameof(CutHS));

        internal static Bitmap DeleteEntry => Get(nameof(DeleteEntry));

        internal static Bitmap DeleteHS => Get(nameof(DeleteHS));

        internal static Bitmap Export => Get(nameof(Export));

        internal static Bitmap FilterEntry => Get(nameof(FilterEntry));

        internal static Bitmap HolidayEditor_S => Get(nameof(HolidayEditor_S));

        internal static Bitmap ModifyEntry => Get(nameof(ModifyEntry));

        internal static Bitmap NewEntry => Get(nameof(NewEntry));

        internal static Bitmap OrganizerHS => Get(nameof(OrganizerHS));

        internal static Bitmap PasteHS => Get(nameof(PasteHS));

        internal static Bitmap PasteHS1 => Get(nameof(PasteHS1));

        internal static Bitmap PrintHS => Get(nameof(PrintHS));

        internal static Bitmap PrintPreviewHS => Get(nameof(PrintPreviewHS));

        internal static Bitmap ProjectList1 => Get(nameof(ProjectList1));

        internal static Bitmap ServiceIcon16 => Get(nameof(ServiceIcon16));

        internal static Bitmap Synchronize1 => Get(nameof(Synchronize1));

        internal static Bitmap UserAccounts => Get(nameof(UserAccounts));

        internal static Bitmap apply_icon => Get(nameof(apply_icon));

        internal static Bitmap calendar_view_month_icon => Get(nameof(calendar_view_month_icon));

        internal static Bitmap cardfile => Get(nameof(cardfile));

        internal static Bitmap company => Get(nameof(company));

        internal static Bitmap saveHS => Get(nameof(saveHS));

        /// <summary>
        /// Lookups are case-sensitive by default, so team16 and apply_icon must match their
        /// entries' exact casing.
        /// </summary>
        internal static Bitmap team16 => Get(nameof(team16));
    }
}
