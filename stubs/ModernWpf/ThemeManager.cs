// Stand-in for the ModernWpfUI package: the application theme and its accent colour.
using System.Windows.Media;

namespace ModernWpf
{
    public enum ApplicationTheme
    {
        Light,
        Dark
    }

    /// <summary>Holds the theme settings of the application; <see cref="Current"/> is the one instance.</summary>
    public class ThemeManager
    {
        public static ThemeManager Current { get; } = new ThemeManager();

        public ApplicationTheme? ApplicationTheme { get; set; }

        public Color? AccentColor { get; set; }
    }
}
