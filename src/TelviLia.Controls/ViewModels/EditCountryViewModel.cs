/*
 * Edits the name of a country object handed over in the navigation message. InitializePage copies
 * the name and the new-or-edit flag, then announces Title, which is computed from that flag. On OK
 * the name is written straight into the passed country, so the caller sees the change in its own
 * object without any service call.
 */
using System.Collections.Generic;
using System.Windows.Input;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Names a new country or renames one; the name is written back to the message's country on OK.</summary>
    public class EditCountryViewModel : TpViewModelBase
    {
        private NavigateToEditCountry backingEditCountry;

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (extraData is NavigateToEditCountry eventData)
            {
                Name = eventData.Country.Name;
                IsNewCountry = eventData.IsNewRegion;
                // Title has no setter and depends on IsNewCountry, so its change has to be raised
                // explicitly after the flag is set.
                OnPropertyChanged(() => Title, true);
                backingEditCountry = eventData;
            }
        }

        public string Name { get => GetPropertyValue(() => Name); set => SetPropertyValue(() => Name, value); }

        public bool IsNewCountry { get => GetPropertyValue(() => IsNewCountry); set => SetPropertyValue(() => IsNewCountry, value); }

        public string Title => IsNewCountry ? Holidays.AddNewCountry : Holidays.EditCountry;

        public override Dictionary<string, string> ValidateViewModel()
        {
            var dictionary = base.ValidateViewModel();
            // Only null or empty fails; a name made of spaces passes.
            if (string.IsNullOrEmpty(Name))
            {
                dictionary.Add(nameof(Name), string.Format(CoreStrings.MandatoryField, Holidays.Country));
            }

            return dictionary;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // The binding-update event is published before Name is read, so edits still held by
            // bound controls can reach the property before it is copied.
            EventAggregator.PublishMessage(new TpForceBindingUpdateEvent());
            // The backing message holds the caller's own country object, so this assignment is the
            // dialog's result.
            backingEditCountry.Country.Name = Name;
            base.ExecuteOkDialogCommand(sender, eventArgs);
        }
    }
}
