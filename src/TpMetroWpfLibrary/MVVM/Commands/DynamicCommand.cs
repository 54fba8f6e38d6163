using System;
using System.Windows.Input;

namespace TellaLin.MVVM.Commands
{
    /// <summary>Command that runs the given action with the command parameter; it can always execute.</summary>
    public class DynamicCommand : ICommand
    {
        private readonly Action<object> execute;

        public DynamicCommand(Action<object> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute(parameter);
    }
}
