/*
 * Lets Metro view models derive from the MVVM view model base, passing their event aggregator
 * straight through unchanged.
 */
using TellaLin.MVVM.EventAggregation;

namespace TellaLin.Metro.Wpf.ViewModel
{
    /// <summary>The Metro name of <see cref="MVVM.ViewModels.ViewModelBase"/>.</summary>
    public abstract class ViewModelBase : MVVM.ViewModels.ViewModelBase
    {
        protected ViewModelBase(IEventAggregator eventAggregator) : base(eventAggregator)
        {
        }
    }
}
