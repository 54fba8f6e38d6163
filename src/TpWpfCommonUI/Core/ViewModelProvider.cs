using System.Linq;
using Ninject;
using Ninject.Activation;
using TellaLin.MVVM.ViewModels;

namespace TellaLin.Wpf.Common.UI.Core
{
    /// <summary>
    /// Builds a view model through its constructor with the most parameters, each resolved from the
    /// kernel, and initializes it before handing it out.
    /// </summary>
    public class ViewModelProvider<T> : Provider<T> where T : ViewModelBase
    {
        protected override T CreateInstance(IContext context)
        {
            var constructor = typeof(T).GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters().Select(p => context.Kernel.Get(p.ParameterType)).ToArray();
            var viewModel = (T)constructor.Invoke(arguments);
            viewModel.Initialize();
            return viewModel;
        }
    }
}
