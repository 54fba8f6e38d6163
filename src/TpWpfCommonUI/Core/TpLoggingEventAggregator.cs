using PrilaVia.Utils.IoC;
using TellaLin.MVVM.EventAggregation;

namespace TellaLin.Wpf.Common.UI.Core
{
    /// <summary>The event aggregator of the clients; it writes each published message type to the technical log.</summary>
    public class TpLoggingEventAggregator : EventAggregator
    {
        public override T PublishMessage<T>(T message)
        {
            IoC.TechLogService.LogMethodInvocation(typeof(TpLoggingEventAggregator), nameof(PublishMessage), typeof(T).FullName);
            return base.PublishMessage(message);
        }
    }
}
