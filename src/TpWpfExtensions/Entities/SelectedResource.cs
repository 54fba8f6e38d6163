/*
 * A selectable item with display text, a typed value and an optional tag. Text, Value and
 * IsSelected are dependency properties, so bindings see their changes. A change to IsSelected
 * raises OnSelectionChanged through the metadata callback. The parameterless constructor marks the
 * item as new; the other marks it as existing.
 */
using System.Windows;

namespace TellaLin.Wpf.Extensions.Entities
{
    public class SelectedResource<T> : DependencyObject
    {
        public delegate void SelectionChanged(SelectedResource<T> resource);

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text",
            typeof (string),
            typeof (SelectedResource<T>),
            new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                "Value",
                typeof (T),
                typeof (SelectedResource<T>),
                new PropertyMetadata(default(T)));

        /// <summary>
        /// Registered under the name "IsSelected". WPF calls the callback only when the effective
        /// value changes, so setting the same value again raises no event.
        /// </summary>
        public static readonly DependencyProperty IsSelectedPropertyProperty =
            DependencyProperty.Register(
                "IsSelected",
                typeof (bool),
                typeof (SelectedResource<T>),
                new PropertyMetadata(false, IsSelectedChanged));

        public SelectedResource()
        {
            IsNewItem = true;
        }

        public SelectedResource(string text, T value)
        {
            Text = text;
            Value = value;
            IsNewItem = false;
        }

        public string Text
        {
            get { return (string) GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public T Value
        {
            get { return (T) GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Tag and IsNewItem are plain properties, so bindings get no change notification from
        /// them.
        /// </summary>
        public object Tag { get; set; }
        public bool IsNewItem { get; set; }

        public bool IsSelected
        {
            get { return (bool) GetValue(IsSelectedPropertyProperty); }
            set { SetValue(IsSelectedPropertyProperty, value); }
        }

        public event SelectionChanged OnSelectionChanged;

        private static void IsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var selectedResource = d as SelectedResource<T>;

            // The event is skipped when no handler is attached or when d is not a SelectedResource
            // of this T; handlers receive the item itself.
            if (selectedResource?.OnSelectionChanged != null)
            {
                selectedResource.OnSelectionChanged(selectedResource);
            }
        }
    }
}
