/*
 * Collects contact details for an upgrade offer and sends them to the licensing service
 * asynchronously. InitializePage takes the authentication from a NavigateToUpgradeOffer message.
 * Initialize registers the skip and get-offer commands, and the get-offer command can execute only
 * while IsValid is true. Running the request sets IsLoading and starts BeginRequestUpgradeOffer
 * with the product line's application keys. Its completion callback ends the call, clears
 * IsLoading and, when no fault is reported, turns the result into either an error text or an
 * information message box followed by DialogResult = true. Skipping sets DialogResult = true at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Input;
using PrilaVia.Utils.Logging;
using Ninject;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.LicensingService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.LicensingService;
using TellaLin.Enums.Core;
using TellaLin.Enums.Licenses;
using TellaLin.MVVM.EventAggregation;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.Resources;
using IoC = PrilaVia.Utils.IoC;
using UpgradeOfferStrings = TellaLin.TelviLia.Controls.Resources.UpgradeOffer;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    [DIRegistration( typeof( UpgradeOfferViewModel ) )]
    public class UpgradeOfferViewModel : TpViewModelBase
    {
        /// <summary>
        /// This holds a factory, not an instance. Each read of LicensingService calls it again, so
        /// by default the delegate is fetched from the IoC kernel at every use rather than once at
        /// construction.
        /// </summary>
        private readonly Func<LicensingServiceDelegate> licensingService;

        private NavigateToUpgradeOffer Message { get; set; }

        /// <summary>
        /// Passing null makes the other constructor fall back to the kernel lookup.
        /// </summary>
        public UpgradeOfferViewModel() : this( null )
        {
        }

        /// <summary>
        /// Passes null for all three base constructor arguments. A non-null factory replaces the
        /// kernel lookup.
        /// </summary>
        public UpgradeOfferViewModel( Func<LicensingServiceDelegate> licensingServiceFunc ) : base( null , null , null )
        {
            licensingService = licensingServiceFunc ?? ( () => IoC.IoC.Kernel.Get<LicensingServiceDelegate>() );
        }
        public LicensingServiceDelegate LicensingService => licensingService();
        
        public override void Initialize()
        {
            base.Initialize();

            SkipCommand = RegisterCommand( ExecuteSkipCommand , CanExecuteSkipCommand , true );
            GetOfferCommand = RegisterCommand( ExecuteGetOfferCommand , CanExecuteGetOfferCommand , true );
            // Ties IsValid changes to GetOfferCommand, whose can-execute handler reads IsValid, so
            // the command's enabled state can follow the form's validity.
            AddPropertyChangedNotification( () => IsValid , GetOfferCommand );

        }

        public override void InitializePage( object extraData )
        {
            base.InitializePage(extraData);

            // The as cast gives null for any other type. Message then stays null and
            // Authentication keeps its previous value.
            Message = extraData as NavigateToUpgradeOffer;

            if( Message != null )
            {
                Authentication = Message.Authentication;
            }

        }

        public string EMailAddress
        {
            get => GetPropertyValue( () => EMailAddress );

            set => SetPropertyValue( () => EMailAddress , value );
        }

        public string FullName
        {
            get => GetPropertyValue( () => FullName );

            set => SetPropertyValue( () => FullName , value );
        }

        public string Company
        {
            get => GetPropertyValue( () => Company );

            set => SetPropertyValue( () => Company , value );
        }

        public string Phone
        {
            get => GetPropertyValue( () => Phone );

            set => SetPropertyValue( () => Phone , value );
        }
       
        
        #region GetOfferCommand
        /// <summary>
        /// Adds one entry per blank mandatory field to the base result, keyed by property name;
        /// Company is optional. Whitespace counts as blank. For example, a filled email, an empty
        /// phone and a full name of only spaces give entries for Phone and FullName.
        /// </summary>
        public override Dictionary<string , string> ValidateViewModel()
        {
            var ret = base.ValidateViewModel();

            if( String.IsNullOrWhiteSpace(EMailAddress))
            {
                ret.Add(nameof(EMailAddress), String.Format(CoreStrings.MandatoryField, UpgradeOfferStrings.Email));
            }

            if( String.IsNullOrWhiteSpace(Phone))
            {
                ret.Add(nameof(Phone), String.Format(CoreStrings.MandatoryField, UpgradeOfferStrings.Phone));
            }

            if( String.IsNullOrWhiteSpace(FullName))
            {
                ret.Add(nameof(FullName), String.Format(CoreStrings.MandatoryField, UpgradeOfferStrings.Fullname));
            }

            return ret;
        }

        public ICommand GetOfferCommand
        {
            get => GetPropertyValue( () => GetOfferCommand );

            set => SetPropertyValue( () => GetOfferCommand , value );
        }

        /// <summary>
        /// Depends only on IsValid, not on IsLoading.
        /// </summary>
        public void CanExecuteGetOfferCommand( object sender , CanExecuteRoutedEventArgs eventArgs )
        {
            eventArgs.CanExecute = IsValid;
        }

        public void ExecuteGetOfferCommand( object sender , ExecutedRoutedEventArgs eventArgs )
        {
            // The product line is read from the client registry on every execution. It is turned
            // into application keys and collected into a list for the request.
            var clientRegistry = IoC.IoC.Kernel.Get<IClientRegistry>();
            
            // Cleared only inside the completion callback, once the End call has been attempted.
            IsLoading = true;

            // Invoke passes a service instance to the lambda. The Begin/End pair follows the
            // asynchronous programming model, with the lambda below as the callback and null as
            // the state object.
            LicensingService.Invoke( service =>
            {
                service.BeginRequestUpgradeOffer( Authentication ,
                                                  ProductLineHelper.ToApplicationKeys( clientRegistry.ProductLine )
                                                                   .ToList() ,
                                                  new RequestUpgradeOfferDto
                                                  {
                                                      Company = Company ,
                                                      Email = EMailAddress ,
                                                      FullName = FullName ,
                                                      Phone = Phone ,
                                                  } ,
                                                  async =>
                                                  {
                                                      TpFault fault = null;
                                                      var success = false;
                                                      // The result starts as NoUpgradeNecessary so it has
                                                      // a value even if the End call does not assign one.
                                                      RequestOfferResult upgradeOfferResult = RequestOfferResult.NoUpgradeNecessary;
                                                      // SecuredWebCall wraps the End call. Its boolean and
                                                      // the out fault both go to EvaluateFault.
                                                      success = SecuredWebCall(service , () => { upgradeOfferResult = service.EndRequestUpgradeOffer( out fault , async ); });
                                                      // Cleared before the fault check so the loading
                                                      // state ends even when the result is not handled.
                                                      IsLoading = false;

                                                      // Result handling runs only when EvaluateFault
                                                      // returns true. Otherwise nothing below executes.
                                                      if( EvaluateFault( success , fault , null , Authentication ) )
                                                      {
                                                          // Unknown sets an error and leaves DialogResult
                                                          // untouched. NoUpgradeNecessary, AutomaticSend and
                                                          // ManualSend each show an information box with their
                                                          // own text and then set DialogResult to true. Any
                                                          // other value does nothing.
                                                          switch ( upgradeOfferResult )
                                                          {
                                                              case RequestOfferResult.Unknown:
                                                                  Error = UpgradeOfferStrings.ErrorSend;
                                                                  break;
                                                              case RequestOfferResult.NoUpgradeNecessary:
                                                                  EventAggregator.PublishMessage(
                                                                      new MessageBoxEvent(
                                                                          UpgradeOfferStrings.NoUpgradeNecessary ,
                                                                          UpgradeOfferStrings.Title ,
                                                                          MessageBoxButton.OK ,
                                                                          MessageBoxImage.Asterisk ) );
                                                                  DialogResult = true;
                                                                  break;
                                                              case RequestOfferResult.AutomaticSend:
                                                                  EventAggregator.PublishMessage(
                                                                      new MessageBoxEvent(
                                                                          UpgradeOfferStrings.AutomaticSend ,
                                                                          UpgradeOfferStrings.Title ,
                                                                          MessageBoxButton.OK ,
                                                                          MessageBoxImage.Asterisk ) );
                                                                  DialogResult = true;
                                                                  break;
                                                              case RequestOfferResult.ManualSend:
                                                                  EventAggregator.PublishMessage(
                                                                      new MessageBoxEvent(
                                                                          UpgradeOfferStrings.ManualSend ,
                                                                          UpgradeOfferStrings.Title ,
                                                                          MessageBoxButton.OK ,
                                                                          MessageBoxImage.Asterisk ) );
                                                                  DialogResult = true;
                                                                  break;
                                                          }
                                                      }
                                                  } ,
                                                  null );
                
            } );
        }
        #endregion

        #region SkipCommand
        public ICommand SkipCommand
        {
            get => GetPropertyValue( () => SkipCommand );

            set => SetPropertyValue( () => SkipCommand , value );
        }

        /// <summary>
        /// Always executable, independent of validation, so the dialog can be left with the fields
        /// empty.
        /// </summary>
        public void CanExecuteSkipCommand( object sender , CanExecuteRoutedEventArgs eventArgs )
        {
            eventArgs.CanExecute = true;
        }

        /// <summary>
        /// This is the same DialogResult value a handled successful request sets, so that value
        /// alone does not tell a skip from a sent request.
        /// </summary>
        public void ExecuteSkipCommand( object sender , ExecutedRoutedEventArgs eventArgs )
        {
            DialogResult = true;
        }
        #endregion
    }
}
