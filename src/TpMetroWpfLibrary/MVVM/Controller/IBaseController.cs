using System.Windows.Controls;

namespace TellaLin.MVVM.Controller
{
    public interface IBaseController
    {
        void Init();

        /// <summary>Sets the frame that navigation requests show their pages in; null detaches it.</summary>
        void SetContentFrame(Frame contentFrame);
    }
}
