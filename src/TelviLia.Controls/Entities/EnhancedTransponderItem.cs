/*
 * Builds one editable row of a transponder list from a user, the transponder found for it
 * (possibly none) and a shared device list. The constructor copies the original TransponderId into
 * the bindable property while keeping the original transponder. GetTransponderToUpdate compares
 * the two and builds a new transponder only when the id was changed, so callers can collect only
 * rows that need saving.
 */
using System;
using System.Collections.ObjectModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.Entities;
using TellaLin.MVVM.ViewModels;

namespace TellaLin.TelviLia.Controls.Entities
{
    /// <summary>
    /// One row of the transponder overview: a user with the badge assigned to it (or none), whose
    /// TransponderId can be edited; GetTransponderToUpdate yields the edit, or null when unchanged.
    /// </summary>
    public class EnhancedTransponderItem : ViewModelBase
    {
        /// <summary>
        /// The transponder as passed in, kept unchanged so edits can be compared against it; null
        /// for a user without a transponder.
        /// </summary>
        private readonly TransponderDto transponder;

        public EnhancedTransponderItem(UserLogonDto userLogon, TransponderDto transponder, ObservableCollection<DeviceDto> devices)
            : base(null)
        {
            this.transponder = transponder;
            UserLogon = userLogon;
            Devices = devices;
            // Starts equal to the original id, or null when there is no transponder, so an
            // untouched row yields no update.
            TransponderId = transponder?.TransponderId;
        }

        public UserLogonDto UserLogon { get; }

        public ObservableCollection<DeviceDto> Devices { get; }

        /// <summary>
        /// Guid.Empty when no transponder exists, so an update built for such a user carries an
        /// empty Id.
        /// </summary>
        public Guid Id => transponder?.Id ?? Guid.Empty;

        public string TransponderId
        {
            get => GetPropertyValue(() => TransponderId);
            set => SetPropertyValue(() => TransponderId, value);
        }

        public string Comments
        {
            get => GetPropertyValue(() => Comments);
            set => SetPropertyValue(() => Comments, value);
        }

        public TransponderDto GetTransponderToUpdate()
        {
            // Null and empty count as equal: original null and current "" returns null, while
            // original "A1" and current "" builds an update with TransponderId "".
            if ((TransponderId ?? string.Empty) == (transponder?.TransponderId ?? string.Empty)) return null;
            return new TransponderDto
            {
                Id = Id,
                TransponderId = TransponderId,
                User = UserLogon,
                ValidPzeMasters = transponder?.ValidPzeMasters,
                Context = transponder?.Context ?? default
            };
        }

        /// <summary>
        /// The disposing flag is ignored and the call goes to the parameterless Dispose.
        /// </summary>
        public void Dispose(bool disposing) => Dispose();

        public override void Initialize()
        {
        }

        public override void InitializePage(object extraData)
        {
        }
    }
}
