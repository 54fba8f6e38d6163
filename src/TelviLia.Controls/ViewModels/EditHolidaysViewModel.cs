/*
 * Manages the list of countries, each with its regions, loaded from and saved back to the holiday
 * service as a whole. The add and edit commands open dialogs through navigation messages, and
 * those dialogs change the passed country or region object in place. New objects are only kept
 * when the dialog reports success. Countries arrives asynchronously, so the commands that need it
 * stay disabled until the load finishes. OK sends the full list, untouched entries included, and
 * closes only after a fault-free reply.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.HolidayService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Edits the countries and their regions whose public holidays the server calculates; OK saves them.</summary>
    public class EditHolidaysViewModel : TpViewModelBase
    {
        public ObservableCollection<CountryDto> Countries { get => GetPropertyValue(() => Countries); set => SetPropertyValue(() => Countries, value); }

        public CountryDto SelectedCountry { get => GetPropertyValue(() => SelectedCountry); set => SetPropertyValue(() => SelectedCountry, value); }

        public RegionDto SelectedRegion { get => GetPropertyValue(() => SelectedRegion); set => SetPropertyValue(() => SelectedRegion, value); }

        public ICommand AddCountryCommand { get; private set; }

        public ICommand EditCountryCommand { get; private set; }

        public ICommand AddRegionCommand { get; private set; }

        public ICommand EditRegionCommand { get; private set; }

        public override void Initialize()
        {
            base.Initialize();
            AddCountryCommand = RegisterCommand((s, e) =>
            {
                // Regions starts empty, so AddRegionCommand can add to it once this country is
                // selected.
                var country = new CountryDto { Regions = new List<RegionDto>() };
                // PublishMessage returns the message after the dialog closes, so DialogResult
                // tells whether it was confirmed. A cancelled country is never added.
                if (EventAggregator.PublishMessage(new NavigateToEditCountry(country, true)).DialogResult)
                {
                    Countries.Add(country);
                    // Selecting the new country points the region commands at it.
                    SelectedCountry = country;
                }
            }, (s, e) => e.CanExecute = Countries != null);
            // The edit dialog changes SelectedCountry in place, so nothing has to be re-added
            // afterwards.
            EditCountryCommand = RegisterCommand((s, e) => EventAggregator.PublishMessage(new NavigateToEditCountry(SelectedCountry, false)), (s, e) => e.CanExecute = SelectedCountry != null);
            AddRegionCommand = RegisterCommand((s, e) =>
            {
                var region = new RegionDto();
                if (EventAggregator.PublishMessage(new NavigateToEditRegion(region, true)).DialogResult)
                {
                    // Regions is a plain list without change notifications, so SelectedCountry is
                    // re-announced to refresh bindings that show its regions.
                    SelectedCountry.Regions.Add(region);
                    OnPropertyChanged(() => SelectedCountry);
                }
            }, (s, e) => e.CanExecute = SelectedCountry != null);
            EditRegionCommand = RegisterCommand((s, e) => EventAggregator.PublishMessage(new NavigateToEditRegion(SelectedRegion, false)), (s, e) => e.CanExecute = SelectedRegion != null);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (extraData is NavigateToEditHolidays message)
            {
                Authentication = message.Authentication;
                IsLoading = true;
                IoC.Kernel.Get<HolidayServiceDelegate>()(s => s.BeginGetCountries(Authentication, async =>
                {
                    TpFault fault = null;
                    List<CountryDto> countries = null;
                    var success = SecuredWebCall(s, () => countries = s.EndGetCountries(out fault, async));
                    IsLoading = false;
                    if (EvaluateFault(success, fault, null, Authentication))
                    {
                        // The list is sorted by name only here, at load time; countries added
                        // later are appended at the end.
                        Dispatch(() => Countries = countries.OrderBy(c => c.Name).ToObservableCollection());
                    }
                }, null));
            }
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            IsLoading = true;
            // ToList sends a snapshot of every country, so the server receives the complete set
            // rather than just the changes.
            IoC.Kernel.Get<HolidayServiceDelegate>()(s => s.BeginSaveCountries(Authentication, Countries.ToList(), async =>
            {
                TpFault fault = null;
                var success = SecuredWebCall(s, () => fault = s.EndSaveCountries(async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    Dispatch(() => base.ExecuteOkDialogCommand(sender, eventArgs));
                }
            }, null));
        }
    }
}
