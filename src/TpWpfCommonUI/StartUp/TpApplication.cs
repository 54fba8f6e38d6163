using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;

namespace TellaLin.Wpf.Common.UI.StartUp
{
    /// <summary>
    /// Base of the WPF programs: merges the styles of TpWpfExtensions and every
    /// Styles/*.xaml of the program's own assembly into the application resources.
    /// </summary>
    public class TpApplication : Application
    {
        public TpApplication()
        {
            Merge("/TpWpfExtensions;component/Styles/TpWpfExtensions.xaml");
            var assembly = GetType().Assembly;
            foreach (var style in StyleResources(assembly))
            {
                Merge("/" + assembly.GetName().Name + ";component/" + style);
            }
        }

        private void Merge(string uri)
        {
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(uri, UriKind.Relative) });
        }

        /// <summary>The compiled styles/*.xaml of the assembly, as paths relative to it.</summary>
        private static string[] StyleResources(Assembly assembly)
        {
            using (var stream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources"))
            {
                if (stream == null)
                {
                    return new string[0];
                }

                // Resource keys are lower case; a dictionary with x:Class gives back the name's case.
                var names = assembly.GetTypes().Where(t => typeof(ResourceDictionary).IsAssignableFrom(t))
                    .GroupBy(t => t.Name.ToLowerInvariant()).ToDictionary(g => g.Key, g => g.First().Name);
                using (var reader = new ResourceReader(stream))
                {
                    return reader.Cast<DictionaryEntry>().Select(e => (string)e.Key)
                        .Where(k => k.StartsWith("styles/") && k.EndsWith(".baml"))
                        .Select(k => k.Substring("styles/".Length, k.Length - "styles/".Length - ".baml".Length))
                        .Select(n => "Styles/" + (names.TryGetValue(n, out var name) ? name : n) + ".xaml").ToArray();
                }
            }
        }
    }
}
