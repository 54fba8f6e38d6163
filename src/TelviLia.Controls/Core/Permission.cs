using System.Windows;

namespace TellaLin.TelviLia.Controls.Core
{
    /// <summary>
    /// Klasse um die Verwendung der Attached-Properties "Authorization" und "InvertPermission" zu ermöglichen.
    /// </summary>
    public class Permission
    {
        /// <summary>Abhängigkeitseigenschaft für das Sicherheitsmerkmal des Elements</summary>
        /// <remarks>
        ///  Das UIElement wird auf sichtbar gesetzt wenn für den Ausführenden (client-Anwender/client-Programm) die Berechtigung
        ///  unter diesem Namen vorliegt.
        ///</remarks>
        public static readonly DependencyProperty AuthorizationProperty =
            DependencyProperty.RegisterAttached("Authorization", typeof(string), typeof(Permission),
                                                  new PropertyMetadata(OnPropertyChanged));

        /// <summary>Abhängigkeitseigenschaft für das invertierte Sicherheitsmerkmal des Elements</summary>
        /// <remarks>
        ///  Default-Wert ist false. Falls gesetzt bedeuted das, dass das UIElement auf sichtbar gesetzt wird wenn für den Ausführenden (client-Anwender/client-Programm) die Berechtigung
        ///  unter dem entsprechendem Namen nicht vorliegt.
        ///</remarks>
        public static readonly DependencyProperty InvertPermissionProperty =
            DependencyProperty.RegisterAttached("InvertPermission", typeof(bool), typeof(Permission), new PropertyMetadata(false, OnPropertyChanged));

        /// <summary>
        /// Shared by both properties, so visibility is recomputed whichever of the two changes,
        /// using the current value of the other.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = d as UIElement;

            // Attached to a non-UIElement, neither property has any effect.
            if (element == null) 
                return;

            // Visibility is only computed on property change; permissions loaded or changed later
            // do not update elements already set.
            bool invert = GetInvertPermission(element);

            // Without an Authentication object every element counts as unpermitted: shown only
            // when inverted, collapsed otherwise. A permission name that is null or absent is
            // treated the same way.
            element.Visibility = TpClientServiceLocator.Authentication != null && TpClientServiceLocator.Authentication.Permissions.Contains(GetAuthorization(element)) 
                                    ? invert ? Visibility.Collapsed : Visibility.Visible
                                    : invert ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>Setzt die "Authorization" Abhängigkeitseigenschaft eines Elements.</summary>
        public static void SetAuthorization(UIElement element, string permission)
        {
            element.SetValue(AuthorizationProperty, permission);
        }

        /// <summary>Gibt die "Authorization" Abhängigkeitseigenschaft eines Elements zurück.</summary>
        public static string GetAuthorization(UIElement element)
        {
            return element.GetValue(AuthorizationProperty) as string;
        }

        /// <summary>Setzt die "InvertPermission" Abhängigkeitseigenschaft eines Elements.</summary>
        public static void SetInvertPermission(UIElement element, bool invert)
        {
            element.SetValue(InvertPermissionProperty, invert);
        }

        /// <summary>Gibt die "InvertPermission" Abhängigkeitseigenschaft eines Elements zurück.</summary>
        public static bool GetInvertPermission(UIElement element)
        {
            return (bool) element.GetValue(InvertPermissionProperty);
        }
    }
}
