/*
 * PasswordBox.Password is not a dependency property and cannot be bound, so the attached
 * BoundPassword property stands in for it. A new bound value is written into the box, and the
 * box's PasswordChanged event writes the typed password back into the property. The handler is
 * attached inside the property-changed callback.
 */
using System.Windows;
using System.Windows.Controls;

namespace TellaLin.Metro.Wpf.Helper
{
    /// <summary>
    /// Makes the password of a PasswordBox bindable through the attached BoundPassword property,
    /// which is kept equal to the box's password both ways.
    /// </summary>
    public class PasswordBoxAssistant
    {
        public static readonly DependencyProperty BoundPasswordProperty = DependencyProperty.RegisterAttached(
            "BoundPassword", typeof(string), typeof(PasswordBoxAssistant),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnBoundPasswordChanged));

        public static string GetBoundPassword(DependencyObject d) => (string)d.GetValue(BoundPasswordProperty);

        public static void SetBoundPassword(DependencyObject d, string value) => d.SetValue(BoundPasswordProperty, value);

        private static void OnBoundPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // On any other element the value is stored but has no effect.
            if (!(d is PasswordBox box))
            {
                return;
            }

            // Detaching first keeps the assignment below from raising PasswordChanged back into
            // the property. Remove-then-add also leaves exactly one subscription, however often
            // the value changes.
            box.PasswordChanged -= OnPasswordChanged;
            // When the change came from typing, the box already holds the value and is not set
            // again.
            if (box.Password != (string)e.NewValue)
            {
                // A null bound value clears the box.
                box.Password = (string)e.NewValue ?? string.Empty;
            }

            box.PasswordChanged += OnPasswordChanged;
        }

        private static void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            var box = (PasswordBox)sender;
            SetBoundPassword(box, box.Password);
        }
    }
}
