/*
 * Adapts the shared startup user-profile logon page for the watcher app. It passes the app's key
 * list to the base class and wraps every assigned profile in ExtendedUserProfileDto.
 * Connection-dependent properties look up the default connection again on each read. The
 * tellaLinStarted flag makes sure StartTellaLinClientEvent is published at most once per instance.
 * That can happen when page initialization finds a connection with an empty connection string, or
 * when the database-update flag is set true.
 */
using System.Collections.ObjectModel;
using System.Linq;
using PrilaVia.Utils;
using JetBrains.Annotations;
using Ninject;
using static TellaLin.Business.Client.ClientFactory;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Wpf.Common.UI.ViewModels;
using TellaLin.Watcher.Entities;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Watcher.Events;

namespace TellaLin.Watcher.ViewModels
{
    public class LogonViewModel : StartupUserProfileViewModel
    {
        /// <summary>
        /// Shared by InitializePage and the IsDatabaseUpdateNeeded setter, so the two paths
        /// together publish the start event at most once.
        /// </summary>
        bool tellaLinStarted;

        public LogonViewModel() : base( App.WatcherApplicationKeys.ToList() )
        {
        }

        public override void InitializePage( object extraData )
        {
            RememberUser = ClientRegistry.RememberUser;
            // When remembering is off, stored credentials are cleared before the base
            // initialization runs.
            if ( !RememberUser )
            {
                HashedPassword = null;
                Password = PasswordRepeat = string.Empty;
            }
            base.InitializePage( extraData );
            var connection = GetDefaultConnection();
            // Same test as UnknownDatabaseConnection; a null connection does not start the client.
            if ( connection != null && string.IsNullOrEmpty( connection.ConnectionString ) && !tellaLinStarted )
            {
                tellaLinStarted = true;
                EventAggregator.PublishMessage( new StartTellaLinClientEvent() );
            }
        }

        [UsedImplicitly]
        public override ObservableCollection<UserProfileDto> UserProfiles
        {
            get
            {
                return base.UserProfiles;
            }
            set
            {
                // Builds a new collection in which each incoming profile is wrapped; null stays
                // null.
                base.UserProfiles = ( value != null ) ? new ObservableCollection<UserProfileDto>( value.Select( up => new ExtendedUserProfileDto( up ) ) ) : null;
            }
        }

        protected ITellaLinConnection GetDefaultConnection()
        {
            return TelviLiaProvider.GetDefaultConnection();
        }

        [UsedImplicitly]
        protected override bool UnknownDatabaseConnection
        {
            get
            {
                var connection = GetDefaultConnection();
                return connection != null && string.IsNullOrEmpty( connection.ConnectionString );
            }
        }

        [UsedImplicitly]
        protected override string DisplayName
        {
            get
            {
                var connection = GetDefaultConnection();
                // Falls back to "n/a" when no default connection exists.
                return ( connection == null ) ? "n/a" : connection.DisplayName;
            }
        }

        public override bool IsDatabaseUpdateNeeded
        {
            [UsedImplicitly]
            get
            {
                return base.IsDatabaseUpdateNeeded;
            }
            set
            {
                base.IsDatabaseUpdateNeeded = value;
                // Only a true value can publish; setting false leaves the flag as it is.
                if ( value && !tellaLinStarted )
                {
                    tellaLinStarted = true;
                    EventAggregator.PublishMessage( new StartTellaLinClientEvent() );
                }
            }
        }
    }
}
