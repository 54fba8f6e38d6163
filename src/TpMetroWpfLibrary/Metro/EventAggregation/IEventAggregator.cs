namespace TellaLin.Metro.Wpf.EventAggregation
{
    /// <summary>The Metro name of <see cref="MVVM.EventAggregation.IEventAggregator"/>.</summary>
    public interface IEventAggregator : MVVM.EventAggregation.IEventAggregator
    {
    }

    /// <summary>The Metro name of <see cref="MVVM.EventAggregation.IHandleMessage{T}"/>.</summary>
    public interface IHandleMessage<T> : MVVM.EventAggregation.IHandleMessage<T>
    {
    }
}
