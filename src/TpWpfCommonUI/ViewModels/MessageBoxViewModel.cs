using System.Windows;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;

namespace TellaLin.Wpf.Common.UI.ViewModels
{
    /// <summary>Answers each <see cref="MessageBoxEvent"/> with the button the user chose in a message box.</summary>
    public class MessageBoxViewModel : TpViewModelBase, IHandleMessage<MessageBoxEvent>
    {
        public void Handle(MessageBoxEvent message)
        {
            Dispatch(() => message.MessageBoxResult = MessageBox.Show(message.Message, message.Caption, message.Button, message.Image));
        }
    }
}
