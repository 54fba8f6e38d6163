using TellaLin.MVVM.EventAggregation;

namespace TellaLin.MVVM.Controller
{
    /// <summary>
    /// Application-wide access to the event aggregator and the navigation controller; each program
    /// sets <see cref="Instance"/> once at start-up.
    /// </summary>
    public abstract class Kernel
    {
        public static Kernel Instance { get; set; }

        public abstract IEventAggregator EventAggregator { get; }

        public abstract IBaseController Controller { get; }
    }
}
