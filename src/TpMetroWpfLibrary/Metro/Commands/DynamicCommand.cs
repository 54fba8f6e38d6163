using System;

namespace TellaLin.Metro.Wpf.Commands
{
    /// <summary>The Metro name of <see cref="MVVM.Commands.DynamicCommand"/>.</summary>
    public class DynamicCommand : MVVM.Commands.DynamicCommand
    {
        public DynamicCommand(Action<object> execute) : base(execute)
        {
        }
    }
}
