/*
 * Builds WPF resource dictionaries from MivaTec pack URIs: the base class merges the property
 * panel and page control resources, and each subclass appends one theme file. The base constructor
 * runs first, so the theme dictionary is merged last and wins lookups for shared keys.
 */
using System;
using System.Windows;

namespace TellaLin.Ralnevo.Client.Styles
{
    public class CommonUIStyles : ResourceDictionary
    {
        public CommonUIStyles()
        {
            // Each Source loads at construction, so a missing resource in MivaTec throws here.
            MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/MivaTec;component/Controls/PropertyPanel/PropertyPanelRes.xaml") });
            // Merged after the property panel dictionary, so its keys shadow same-named keys
            // there.
            MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/MivaTec;component/Controls/PageControl/PageControlRes.xaml") });
        }
    }
    public class CommonUILight : CommonUIStyles
    {
        public CommonUILight()
        {
            MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/MivaTec;component/Styles/CommonUI.Light.xaml") });
        }

    }

    public class CommonUIDark : CommonUIStyles
    {
        public CommonUIDark()
        {
            MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/MivaTec;component/Styles/CommonUI.Dark.xaml") });
        }

    }
}
