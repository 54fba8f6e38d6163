/*
 * Edits a region's name that arrives inside a NavigateToEditRegion navigation event.
 * InitializePage copies the name and new-region flag into bindable properties and keeps the event.
 * The OK command writes the edited name back onto the region object held by that event.
 */
using PrilaVia.Utils.Logging;
using System.Collections.Generic;
using System.Windows.Input;
using TellaLin.MVVM.EventAggregation;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.TelviLia.Controls.ViewModels
{

	public class EditRegionViewModel : TpViewModelBase
	{
        /// <summary>
        /// Kept so the OK command can write the edited name back into the region object the caller
        /// supplied.
        /// </summary>
        public NavigateToEditRegion backingEditRegion;

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (extraData is NavigateToEditRegion eventData)
            {
                // Name is a working copy, so the region is changed only when OK is confirmed.
                Name = eventData.Region.Name;
                IsNewRegion = eventData.IsNewRegion;
                OnPropertyChanged(() => IsNewRegion, true);
                backingEditRegion = eventData;
            }
        }

        public string Name { get => GetPropertyValue(() => Name); set => SetPropertyValue(() => Name, value); }

        public bool IsNewRegion { get => GetPropertyValue(() => IsNewRegion); set => SetPropertyValue(() => IsNewRegion, value); }

        public string Title
        {
            get
            {
                // A new region gets the add-new heading, and any other region gets the edit
                // heading.
                if(IsNewRegion)
                {
                    return Holidays.AddNewRegion;
                }

                return Holidays.EditRegion;
            }
        }

        public override Dictionary<string, string> ValidateViewModel()
        {
            var dictionary = base.ValidateViewModel();

            // Null and empty names fail here, but a name made only of whitespace passes.
            if  (string.IsNullOrEmpty(Name))
            {
                dictionary.Add(nameof(Name), string.Format(CoreStrings.MandatoryField, Holidays.Region));
            }

            return dictionary;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Published before the copy so that text still pending in bound controls reaches Name
            // first.
            EventAggregator.PublishMessage(new TpForceBindingUpdateEvent());
            backingEditRegion.Region.Name = Name;
            base.ExecuteOkDialogCommand(sender, eventArgs);
        }
	}
}
