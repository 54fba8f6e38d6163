using TellaLin.MVVM.Controller;
using TellaLin.MVVM.ViewModels;
using TellaLin.Wpf.Extensions.CheckedList;

namespace TellaLin.Wpf.Common.UI.CheckedList
{
    /// <summary>
    /// Entry of a <see cref="CheckableList{TItem,TDto}"/>: an entity with a check mark. A change
    /// of the mark is published as <see cref="CheckableListChangeEvent{T}"/>.
    /// </summary>
    public abstract class CheckableListItem<T> : ViewModelBase
    {
        protected CheckableListItem(T entity)
            : base(Kernel.Instance.EventAggregator)
        {
            Entity = entity;
        }

        public T Entity { get => GetPropertyValue(() => Entity); set => SetPropertyValue(() => Entity, value); }

        public bool IsChecked
        {
            get => GetPropertyValue(() => IsChecked);
            set
            {
                if (SetPropertyValue(() => IsChecked, value))
                {
                    EventAggregator.PublishMessage(new CheckableListChangeEvent<T>());
                }
            }
        }

        public override void Initialize()
        {
        }

        public override void InitializePage(object extraData)
        {
        }
    }
}
