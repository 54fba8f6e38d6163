namespace TellaLin.Wpf.Common.UI.ViewModels
{
    /// <summary>
    /// Convenience class providing initialized instances of common ViewModels, for binding in xaml.
    /// </summary>
    public static class CommonViewModels
    {
        public static MessageBoxViewModel MessageBoxViewModel
        {
            get
            {
                // Each read of this property builds and initializes a new view model, so separate
                // bindings never share one instance.
                var viewModel = new MessageBoxViewModel();
                viewModel.Initialize();
                return viewModel;
            }
        }
    }
}
