using TellaLin.MVVM.Controller;

namespace TellaLin.Metro.Wpf.Controller
{
    public interface INavigationController : IBaseController
    {
        /// <summary>True once closing was confirmed, so closing handlers let the window close.</summary>
        bool ForceClosing { get; set; }
    }
}
