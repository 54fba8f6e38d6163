/*
 * Wraps a licensing DTO as a read-only view model for display. The constructor copies every field
 * once, turning an unlimited expiry or a missing version into the localized "Unlimited" text. The
 * key counts and product name are worked out on each read rather than stored.
 */
using System;
using TellaLin.Core.Services.LicensingService.Dto;
using TellaLin.MVVM.Controller;
using TellaLin.MVVM.ViewModels;
using TellaLin.TelviLia.Controls.Resources;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public class EnhancedApplicationLicense : ViewModelBase
    {
        #region Constructor

        /// <summary>
        /// The base class gets the kernel's shared event aggregator. The dto must not be null,
        /// because every member is read from it.
        /// </summary>
        public EnhancedApplicationLicense(ApplicationLicenseDto dto) : base(Kernel.Instance.EventAggregator)
        {
            Id = dto.Id;
            LicensedFor = dto.LicensedFor;
            LicenseCode = dto.LicenseCode;
            CountKeys = dto.CountKeys;
            UsedKeys = dto.UsedKeys;
            // DateTime.MaxValue marks a license that never expires. Any other date is shown as a
            // long date in the current culture.
            ValidUntil = dto.ValidUntil != DateTime.MaxValue ? dto.ValidUntil.ToLongDateString() : LicenseManagement.Unlimited;
            // A null or empty version string means the license covers every version.
            ValidForVersion = !string.IsNullOrEmpty(dto.ValidForVersion) ? dto.ValidForVersion : LicenseManagement.Unlimited;
            IsLicenseValid = dto.IsLicenseValid;
            ApplicationKey = dto.ApplicationKey;
        }

        #endregion

        #region Public Properties

        public Guid Id { get; private set; }

        public string LicensedFor { get; private set; }

        public string LicenseCode { get; private set; }

        public int CountKeys { get; private set; }

        public int UsedKeys { get; private set; }

        /// <summary>
        /// Worked out again on each read and never stored: with CountKeys 10 and UsedKeys 3 it
        /// gives 7.
        /// </summary>
        public int FreeKeys => CountKeys - UsedKeys;

        public string ValidUntil { get; private set; }

        public string ValidForVersion { get; private set; }

        public bool IsLicenseValid { get; private set; }

        public string ApplicationKey { get; private set; }

        public string Version
        {
            get
            {
                // The match is case-sensitive. A key that matches no case, including null, falls
                // through to default and is shown as it stands.
                switch (ApplicationKey)
                {
                    case "Tp":
                        return LicenseManagement.FullTpPro;
                    case "BI":
                        return LicenseManagement.FullTpBI;
                    case "STU":
                        return LicenseManagement.FullStudio;
                    case "STL":
                        return LicenseManagement.StudioOnly;
                    case "WAT":
                        return LicenseManagement.FullWatcher;
                    case "WAL":
                        return LicenseManagement.WatcherOnly;
                    case "PZE":
                        return LicenseManagement.FullTerminal;
                    case "PZL":
                        return LicenseManagement.PzeTerminalLight;
                    case "ONL":
                        return LicenseManagement.FullOnline;
                    case "OLL":
                        return LicenseManagement.OnlineOnly;
                    case "DIG":
                        return LicenseManagement.Digital;
                    default:
                        return ApplicationKey;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The constructor sets all state, so there is nothing to load here or on page
        /// initialization.
        /// </summary>
        public override void Initialize()
        {
        }

        public override void InitializePage(object extraData)
        {
        }

        #endregion
    }
}
