/*
 * Wraps one logging-settings DTO as a selectable list entry. At construction it copies the
 * profile's SaveAsName into an editable property and keeps the DTO itself behind a read-only
 * accessor. This class does not write edits to SaveAsName back to the DTO.
 */
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public class LoggingSettingsItem : TpViewModelBase
    {
        #region private members

        #endregion
        #region Construction and Initialization
        public LoggingSettingsItem(LoggingSettingsDto dto)
        {
            wrappedDto = dto;
            // The DTO and its UserProfile must be non-null here, or construction throws a
            // NullReferenceException.
            SaveAsName = dto.UserProfile.SaveAsName;
        }

        #endregion
        #region Commands
        #endregion
        #region Properties

        public bool IsSelected
        {
            get { return GetPropertyValue(() => IsSelected); }
            set { SetPropertyValue(() => IsSelected, value); }
        }
        public string SaveAsName
        {
            get { return GetPropertyValue(() => SaveAsName); }
            set { SetPropertyValue(() => SaveAsName, value); }
        }
        #endregion

        #region Public
        /// <summary>
        /// The reference is set once in the constructor and is the same instance the caller passed
        /// in.
        /// </summary>
        readonly LoggingSettingsDto wrappedDto;
        public LoggingSettingsDto WrappedDto { get { return wrappedDto; } }
        #endregion
        #region Business logic

        #endregion
        #region Event handling

        #endregion
    }
}
