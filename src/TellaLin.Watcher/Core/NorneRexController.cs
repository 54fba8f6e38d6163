/*
 * Routes messages from the event aggregator to window actions: most handlers open a XAML view
 * through the inherited NavigateToPage and pass the message along as context. Other handlers hide
 * the main window, broadcast a native window message, start a companion executable, or push a
 * focused TextBox's text into its binding source. The constructor sets up the DTO mappings before
 * any handler runs. The binding handler can be called from any thread and moves its work onto the
 * UI dispatcher itself.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using PrilaVia.Utils;
using TellaLin.Metro.Wpf.Controller;
using TellaLin.MVVM.Controller;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Utils;
using TellaLin.Watcher.Events;
using TellaLin.Watcher.NavigationEvents;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.Mappings;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Wpf.Common.UI.Resources;
using TellaLin.Xtras;
using Microsoft.Win32;
using TextBox = System.Windows.Controls.TextBox;
using BaseController = TellaLin.Metro.Wpf.Controller.BaseController;

namespace TellaLin.Watcher.Core
{
  /// <summary>
  /// Handles one message type per IHandleMessage interface, and the work depends only on which
  /// overload the message type selects.
  /// </summary>
  public class NorneRexController : BaseController,
                                     IHandleMessage<NavigateToLoggingConfiguration>,
                                     IHandleMessage<NavigateToDisplaySettingsView>,
                                     IHandleMessage<NavigateToEditTimeEntry>,
                                     IHandleMessage<NavigateToEditActiveTimeEntry>,
                                     IHandleMessage<NavigateToStopWatchView>,
                                     IHandleMessage<EnterPasswordEvent>,
                                     IHandleMessage<NavigateToEditProjects>,
                                     IHandleMessage<NavigateToEditTaskView>,
                                     IHandleMessage<NavigateToEditProjectView>,
                                     IHandleMessage<HideApplicationWindowEvent>,
                                     IHandleMessage<NavigateToSelectDefaultProject>,
                                     IHandleMessage<UpdateClientContextEvent>,
                                     IHandleMessage<NavigateToStartupUserProfile>,
                                     IHandleMessage<StartTellaLinClientEvent>,
                                     IHandleMessage<NavigateToChangePassword>,
                                     IHandleMessage<TpForceBindingUpdateEvent>
  {
    /// <summary>
    /// Relative name: the file-exists check joins it with the startup path, and the process is then
    /// started with that path as its working directory.
    /// </summary>
    private const string TP_TELLALINCLIENT = "TelviLia.exe";

    public NorneRexController()
    {
      InitMappings();
    }

    /// <summary>
    /// These are static calls, so they run again for every controller instance that is constructed.
    /// </summary>
    private static void InitMappings()
    {
      CustomerDtoMapping.Init();
      ProjectDtoMapping.Init();
      TaskDtoMapping.Init();
      TimeEntryDtoMapping.Init();
    }

    public void Handle( NavigateToLoggingConfiguration message )
    {
      NavigateToPage("Views/ConfigurationView.xaml", message);
    }

    public void Handle( NavigateToDisplaySettingsView message )
    {
      // Unlike most navigation handlers, this one passes no message, so the view gets no
      // navigation context.
      NavigateToPage("Views/DisplaySettingsView.xaml");
    }

    public void Handle( NavigateToEditTimeEntry message )
    {
      NavigateToPage("Views/EditTimeEntryView.xaml", message);
    }

    public void Handle( NavigateToEditActiveTimeEntry message )
    {
      NavigateToPage("Views/EditActiveTimeEntryView.xaml", message);
    }

    public void Handle( NavigateToStopWatchView message )
    {
      NavigateToPage("Views/StopWatchView.xaml");
    }

    public void Handle( EnterPasswordEvent message )
    {
      NavigateToPage("Views/EnterPasswordView.xaml", message);
    }

    public void Handle( NavigateToEditProjects message )
    {
      NavigateToPage("Views/EditProjectsView.xaml", message);
    }

    public void Handle( NavigateToEditTaskView message )
    {
      NavigateToPage("Views/EditTaskView.xaml", message);
    }

    public void Handle( NavigateToEditProjectView message )
    {
      NavigateToPage("Views/EditProjectView.xaml", message);
    }

    public void Handle( HideApplicationWindowEvent message )
    {
      // Collapsed only hides the window, so the application and its message handlers keep running.
      Application.Current.MainWindow.Visibility = Visibility.Collapsed;
    }

    public void Handle( NavigateToSelectDefaultProject message )
    {
      NavigateToPage("Views/SelectDefaultProjectModeView.xaml", message);
    }

    public void Handle( UpdateClientContextEvent message )
    {
      // HWND_BROADCAST sends the message to every top-level window, and SMTO_ABORTIFHUNG with a
      // 100 ms timeout keeps a hung receiver from stalling this call. The result is discarded, so
      // this handler never finds out whether any window handled the message.
      NativeMethods.SendMessageTimeout(new IntPtr(NativeMethods.HWND_BROADCAST),
                                       NativeTpMessages.WM_UPDATE_CLIENT_CONTEXT,
                                       IntPtr.Zero,
                                       IntPtr.Zero,
                                       NativeMethods.SendMessageTimeoutFlags.SMTO_ABORTIFHUNG,
                                       100,
                                       out _);
    }

    public void Handle( NavigateToStartupUserProfile message )
    {
      NavigateToPage("Views/StartupUserProfileView.xaml", message);
    }

    /// <summary>
    /// Reports failure by setting message.Error instead of throwing, so the publisher must check
    /// Error after publishing. On success Error is left unchanged.
    /// </summary>
    public void Handle( StartTellaLinClientEvent message )
    {
      try
      {
        string startupPath = TellaLinHelper.StartUpPath;

        if(File.Exists(Path.Combine(startupPath, TP_TELLALINCLIENT)))
        {
          Process process = new Process
                            {
                              StartInfo =
                              {
                                FileName = TP_TELLALINCLIENT,
                                WorkingDirectory = startupPath
                              }
                            };

          process.Start();

          return;
        }

        // Reached only when the executable is missing; the message shows the full combined path
        // that was checked.
        message.Error = string.Format(CoreStrings.FileNotFound, Path.Combine(startupPath, TP_TELLALINCLIENT));
      }
      catch(Exception ex)
      {
        // Any exception from the path lookup or from Process.Start ends up here as its message
        // text.
        message.Error = ex.Message;
      }
    }

    public void Handle( NavigateToChangePassword message )
    {
      NavigateToPage("Views/ChangePasswordView.xaml", message);
    }

    /// <summary>
    /// Pushes whatever is typed in the focused TextBox into its bound source, so a value can be
    /// committed before the TextBox loses focus.
    /// </summary>
    public void Handle( TpForceBindingUpdateEvent message )
    {
      if(!Application.Current.Dispatcher.CheckAccess())
      {
        // Create an AutoResetEvent that will be signaled when the action completes
        AutoResetEvent waitHandle = new AutoResetEvent(false);

        // Set up the action to invoke on the UI thread
        System.Action action = () =>
                        {
                          // The recursive Handle call runs on the UI thread, where CheckAccess
                          // passes, so it goes straight to the binding update below.
                          try
                          {
                            Handle(message);
                          }
                          catch(Exception)
                          {
                          }
                          finally
                          {
                            // Signal the AutoResetEvent to release the waiting thread
                            waitHandle.Set();
                          }
                        };

        // Invoke the action with a timeout, CancellationToken.None is used to make it uncancellable
        // If the action doesn't complete within the specified timeout, a TimeoutException is thrown
        try
        {
          // Blocks for at most the inherited InvocationTimeout. If that timeout is exceeded, the
          // catch below queues the same action to run asynchronously.
          Application.Current.Dispatcher.Invoke(action, DispatcherPriority.Normal, CancellationToken.None,
                                                InvocationTimeout);
        }
        catch(TimeoutException)
        {
          // If the action didn't complete within the specified timeout, we use InvokeAsync to execute the action asynchronously
          Application.Current.Dispatcher.InvokeAsync(action);
        }

        // Wait for the AutoResetEvent to be signaled, which happens when the action completes
        waitHandle.WaitOne(InvocationTimeout);
        // The calling thread waits at most one further InvocationTimeout and then returns either
        // way, so the update may still be pending or may have failed silently.
        return;
      }

      //Special handling to get bindingexrpession from your control.
      var index  = Application.Current.Windows.Count-1;
      // Takes the most recently opened window in the application's collection as the one whose
      // focus is inspected.
      var window = Application.Current.Windows[ index ];

      if(window == null)
      {
        return;
      }

      // Reads focus within the window's own focus scope, so the result does not depend on which
      // application currently has keyboard focus.
      IInputElement focusedControl = FocusManager.GetFocusedElement(window);

      // Only a TextBox's Text binding is handled; any other focused control is ignored.
      if(!(focusedControl is TextBox))
      {
        return;
      }

      BindingExpression bindingExpr = (focusedControl as TextBox).GetBindingExpression(TextBox.TextProperty);

      // The null check covers a TextBox with no binding on Text. UpdateSource writes the current
      // text even when the binding would otherwise wait for lost focus.
      bindingExpr?.UpdateSource();
    }
  }
}
