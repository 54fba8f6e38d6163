using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using TellaLin.MVVM.Controller;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Wpf.Common.UI.CheckedList;

namespace TellaLin.Wpf.Extensions.CheckedList
{
    /// <summary>
    /// List whose check boxes show while at least one entry is checked;
    /// <see cref="CheckVisibilityChanged"/> reports each change of that visibility.
    /// </summary>
    public class CheckableList<TItem, TDto> : ObservableCollection<TItem>, IHandleMessage<CheckableListChangeEvent<TDto>>
        where TItem : CheckableListItem<TDto>
    {
        private Visibility checkVisibility = Visibility.Collapsed;

        public CheckableList()
            : this(new List<TItem>())
        {
        }

        public CheckableList(List<TItem> items)
            : base(items)
        {
            Kernel.Instance.EventAggregator.Subscribe(this);
        }

        public event Action<Visibility> CheckVisibilityChanged;

        public void Handle(CheckableListChangeEvent<TDto> message)
        {
            var visibility = this.Any(item => item.IsChecked) ? Visibility.Visible : Visibility.Collapsed;
            if (visibility == checkVisibility)
            {
                return;
            }

            checkVisibility = visibility;
            CheckVisibilityChanged?.Invoke(visibility);
        }

        /// <summary>
        /// Reports the entry at <paramref name="index"/> as replaced, so views redraw it.
        /// </summary>
        public void NotifyCollectionChanged(int index)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, this[index], this[index], index));
        }
    }
}
