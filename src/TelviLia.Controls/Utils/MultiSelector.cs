/*
 * Attached properties that copy a Selector's selection into a bound IList and then raise a
 * property-changed notification on a view model. Setting SelectedItems on a Selector subscribes a
 * SelectionChanged handler, which adds each newly selected item to the list and removes each
 * deselected one. The handler then looks for a TpViewModelBase, first in the selector's own
 * DataContext and otherwise by climbing the logical parents from the sender. If one is found and
 * ChangeNotification holds a non-empty name, that property change is raised. ChangeNotification is
 * read on every selection change, so it can be set before or after SelectedItems.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.Utils
{
    public static class MultiSelector
    {

        /// <summary>
        /// The default is null, and the SelectionChanged handler captures the list instance
        /// supplied at the moment the value changes.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.RegisterAttached(
            "SelectedItems",
            typeof(IList),
            typeof(MultiSelector),
            new PropertyMetadata(
                null,
                OnSelectedItemsChanged));


        public static IList GetSelectedItems(DependencyObject dependencyObject)
        {
            return (IList)dependencyObject.GetValue(SelectedItemsProperty);
        }

        public static void SetSelectedItems(DependencyObject dependencyObject, IList value)
        {
            dependencyObject.SetValue(SelectedItemsProperty, value);
        }

        private static void OnSelectedItemsChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var newValue = e.NewValue as IList;
            var selector = dependencyObject as Selector;
            // A target that is not a Selector, or a null list, is ignored, so clearing the
            // property subscribes nothing.
            if (selector == null || newValue == null)
            {
                return;
            }
            selector.SelectionChanged += (sender, args) =>
            {
                // Additions are processed before removals. For example, switching a single-select
                // list from A to B adds B and then removes A, leaving only B.
                foreach (var item in args.AddedItems)
                {
                    newValue.Add(item);
                }
                foreach (var item in args.RemovedItems)
                {
                    newValue.Remove(item);
                }
                var vm = selector.DataContext as TpViewModelBase;
                if (vm != null)
                {
                    var propertyName = GetChangeNotification(dependencyObject);
                    if (!string.IsNullOrEmpty(propertyName))
                    {
                        vm.OnPropertyChanged(propertyName);
                    }
                }
                else
                {
                    vm = GetDataContextViewModel(sender as FrameworkElement);
                    if (vm != null)
                    {
                        var propertyName = GetChangeNotification(dependencyObject);
                        if (!string.IsNullOrEmpty(propertyName))
                        {
                            vm.OnPropertyChanged(propertyName);
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Recurses up the logical Parent chain until a DataContext is a TpViewModelBase. It
        /// returns null once an element has no FrameworkElement parent.
        /// </summary>
        private static TpViewModelBase GetDataContextViewModel(FrameworkElement sender)
        {
            if (sender == null)
            {
                return null;
            }
            var frameWorkElement = sender;
            var viewModelBase = frameWorkElement.DataContext as TpViewModelBase;
            if (viewModelBase == null)
            {
                return GetDataContextViewModel(frameWorkElement.Parent as FrameworkElement);
            }
            return viewModelBase;
        }


        /// <summary>
        /// There is no metadata, so the default is null, and a null or empty name means no
        /// notification is raised.
        /// </summary>
        public static readonly DependencyProperty ChangeNotificationProperty = DependencyProperty.RegisterAttached(
            "ChangeNotification",
            typeof(string),
            typeof(MultiSelector));

        public static string GetChangeNotification(DependencyObject dependencyObject)
        {
            return (string)dependencyObject.GetValue(ChangeNotificationProperty);
        }

        public static void SetChangeNotification(DependencyObject dependencyObject, string value)
        {
            dependencyObject.SetValue(ChangeNotificationProperty, value);
        }
    }
}
