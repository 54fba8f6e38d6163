/*
 * Runs a database migration when the page is opened with a NavigateToMigrateDatabaseEvent. The
 * work runs on a thread-pool thread while IsLoading is set. Each progress message is marshalled
 * onto the dispatcher into InfoMessages, and when the update returns its fault is evaluated
 * against the navigation's authentication. Initialize must run before InitializePage, because it
 * creates the collection that the progress callback appends to.
 */
using System.Collections.ObjectModel;
using System.Threading;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.UpdateService;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Business.Client;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public class MigrateDatabaseViewModel : TpViewModelBase
	{
        #region private members
        #endregion

		#region Construction and Initialization

        public MigrateDatabaseViewModel()
            : this(null)
        {
            
        }
        public MigrateDatabaseViewModel(IConnectionProvider connectionProvider)
		{
            // Falls back to the IoC kernel when no provider is injected, including through the
            // parameterless constructor.
            ConnectionProvider = connectionProvider ?? IoC.Kernel.Get<IConnectionProvider>();
		}

        public IConnectionProvider ConnectionProvider { get; private set; }

        public override void Initialize()
        {
            base.Initialize();
            InfoMessages = new ObservableCollection<string>();
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            NavigateToMigrateDatabaseEvent navigation = extraData as NavigateToMigrateDatabaseEvent;
            // Any other extraData, including null, starts no migration and leaves IsLoading
            // unchanged.
            if (navigation != null)
            {
                IsLoading = true;
                ThreadPool.QueueUserWorkItem(
                    delegate(object x)
                    {
                        // Of the progress callback's four values, only the info text is kept. It
                        // is added through Dispatch because this code runs on a pool thread.
                        TpFault evFault = ConnectionProvider.UpdateDatabase(
                            null,
                            navigation.Authentication.TpUser,
                            navigation.Authentication.TpHashedPwd,
                            (modul, version, step, info) => Dispatch(() => InfoMessages.Add(info)));

                        
                        // Evaluation happens after UpdateDatabase has returned, and IsLoading is
                        // cleared only afterwards.
                        EvaluateFault(true, evFault, null, navigation.Authentication);
                        IsLoading = false;
                    });
            }
        }
		#endregion

		#region Commands

		#endregion

		#region Properties
        public ObservableCollection<string> InfoMessages
        {
            get { return GetPropertyValue(() => InfoMessages); }
            set { SetPropertyValue(() => InfoMessages, value); }
        }

		#endregion

		#region Public
        #endregion

		#region Business logic

		#endregion

		#region Event handling

		#endregion
	}
}
