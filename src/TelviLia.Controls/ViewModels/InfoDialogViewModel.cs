/*
 * Backs an info dialog with two commands. One opens a mailto: link built from
 * InfoView.EMailContent, and the other opens an http address built from InfoView.URLContent. Both
 * commands are created in Initialize, so it must run before a view binds them. A failure to start
 * a process is caught, and its message is stored in Error.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using PrilaVia.Utils.Logging;
using TellaLin.MVVM.EventAggregation;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public class InfoDialogViewModel : TpViewModelBase
    {
        /// <inheritdoc /> 
        public override void Initialize()
        {
            base.Initialize();
            // Both commands are created only here, not in the constructor, and their CanExecute
            // handlers always allow execution.
            SendMailCommand = this.RegisterCommand(ExecuteSendMailCommand, CanExecuteSendMailCommand, true);
            GoToHomepageCommand = this.RegisterCommand(ExecuteGoToHomepageCommand, CanExecuteGoToHomepageCommand, true);
        }

        /// <inheritdoc /> 
        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
        }

        #region Properties

        public ICommand SendMailCommand
        {
            get { return GetPropertyValue(() => SendMailCommand); }
            set { SetPropertyValue(() => SendMailCommand, value); }
        }

        public void CanExecuteSendMailCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = true;
        }

        public void ExecuteSendMailCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            try
            {
                // The mail content is passed to IExplore.exe as a mailto: argument, with the
                // window hidden.
                var sinfo = new ProcessStartInfo("IExplore.exe", "mailto:" + InfoView.EMailContent)
                {
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden
                };
                Process.Start(sinfo);
            }
            catch (Exception e)
            {
                // Only the exception message is kept, so a start failure ends the command normally
                // instead of propagating.
                Error = e.Message;
            }
        }

        public ICommand GoToHomepageCommand
        {
            get { return GetPropertyValue(() => GoToHomepageCommand); }
            set { SetPropertyValue(() => GoToHomepageCommand, value); }
        }

        public void CanExecuteGoToHomepageCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = true;
        }

        public void ExecuteGoToHomepageCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            try
            {
                // The scheme is prepended here, so URLContent is expected to hold an address
                // without one.
                var homepageAddress = "http://" + InfoView.URLContent;
                Process.Start(homepageAddress);
            }
            catch (Exception e)
            {
                Error = e.Message;
            }
        }

        #endregion

        /// <summary>
        /// The base constructor receives null for all three of its arguments.
        /// </summary>
        public InfoDialogViewModel()
            : base(null, null, null) { }
    }
}
