/*
 * Holds one user profile as a selectable row. It keeps display values, the Id, and the profile's
 * details and sensitive DTOs in properties stored through the TpViewModelBase accessors.
 */
using System;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.Entities
{
    public class UserProfileSelection : TpViewModelBase
    {
        public bool IsSelected
        {
            get => GetPropertyValue(() => IsSelected);
            set => SetPropertyValue(() => IsSelected, value);
        }

        public string SaveAsName
        {
            get => GetPropertyValue(() => SaveAsName);
            set => SetPropertyValue(() => SaveAsName, value);
        }

        public string PersonnelNumber
        {
            get => GetPropertyValue(() => PersonnelNumber);
            set => SetPropertyValue(() => PersonnelNumber, value);
        }

        public Guid Id
        {
            get => GetPropertyValue(() => Id);
            set => SetPropertyValue(() => Id, value);
        }

        /// <summary>
        /// Details and Sensitive hold DTO references as given. Nothing here derives SaveAsName or
        /// PersonnelNumber from them.
        /// </summary>
        public UserProfileDetailsDto Details
        {
            get => GetPropertyValue(() => Details);
            set => SetPropertyValue(() => Details, value);
        }

        public UserProfileSensitiveDto Sensitive
        {
            get => GetPropertyValue(() => Sensitive);
            set => SetPropertyValue(() => Sensitive, value);
        }

        /// <summary>
        /// There is only this constructor, so every value, including Id, stays at its default until
        /// a caller sets it after construction.
        /// </summary>
        public UserProfileSelection()
            : base(null, null, null)
        {
        }
    }
}
