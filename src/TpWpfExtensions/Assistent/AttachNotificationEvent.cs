/*
 * Carries a source property name together with the commands that depend on it. The constructor
 * stores both, and they cannot be changed from outside.
 */
using System.Windows.Input;

namespace TellaLin.Wpf.Extensions.Assistent
{
    public class AttachNotificationEvent
    {
        public AttachNotificationEvent(string sourcePropertyName, params ICommand[] dependendCommands)
        {
            SourcePropertyAccessor = sourcePropertyName;
            DependendCommands = dependendCommands;
        }

        public ICommand[] DependendCommands { get; private set; }

        public string SourcePropertyAccessor { get; private set; }
    }
}
