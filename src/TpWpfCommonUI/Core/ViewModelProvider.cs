using System.Linq;
using Ninject;
using Ninject.Activation;
using TellaLin.MVVM.ViewModels;

namespace TellaLin.Wpf.Common.UI.Core
{
    /// <summary>
    /// Builds a view model through its constructor with the most parameters the kernel has bindings
    /// for (as the container picks one it can resolve), and initializes it before handing it out.
    /// </summary>
    public class ViewModelProvider<T> : Provider<T> where T : ViewModelBase
    {
        protected override T CreateInstance(IContext context)
        {
            var constructor = typeof(T).GetConstructors().Where(c => c.GetParameters().All(p => context.Kernel.GetBindings(p.ParameterType).Any())).OrderByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters().Select(p => context.Kernel.Get(p.ParameterType)).ToArray();
            var viewModel = (T)constructor.Invoke(arguments);
            viewModel.Initialize();
            return viewModel;
        }
    }
}
