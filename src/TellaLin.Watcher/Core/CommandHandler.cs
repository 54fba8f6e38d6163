/*
 * Keeps a WinForms menu item's Enabled state in step with an ICommand's CanExecute, and builds a
 * click handler that runs the command only when CanExecute allows it. With a null command, the
 * item keeps its current state and the handler does nothing.
 */
using System;
using System.Windows.Forms;
using System.Windows.Input;

namespace TellaLin.Watcher.Core
{
  public class CommandHandler
  {
    private readonly ToolStripMenuItem menuItem;
    private readonly ICommand boundCommand;

    public CommandHandler(ICommand command, ToolStripMenuItem item)
    {
      menuItem = item;
      if (command == null)
      {
        return;
      }

      boundCommand = command;
      boundCommand.CanExecuteChanged += OnExecuteChanged;
      // The first check passes this handler as the parameter, while later checks and the click
      // handler pass the event sender.
      item.Enabled = boundCommand.CanExecute(this);
    }

    ~CommandHandler()
    {
      if (boundCommand == null)
        return;
      boundCommand.CanExecuteChanged -= OnExecuteChanged;
    }

    private void OnExecuteChanged(object sender, EventArgs e)
    {
      if (boundCommand == null)
        return;
      menuItem.Enabled = boundCommand.CanExecute(sender);
    }

    public EventHandler CreateEventHandler()
    {
      return (o, e) =>
      {
        if ((boundCommand != null) && (boundCommand.CanExecute(o)))
        {
          boundCommand.Execute(o);
        }
      };
    }
  }
}
