namespace TellaLin.Module.Infrastructure.LicensingService
{
    /// <summary>
    /// NoLicense is 0 and is therefore the default value. Undefined is last, at 5, and its position
    /// must not change, because its number is sent inside TpLicenseFault.
    /// </summary>
    public enum LicensingState
    {
        /// <summary>
        /// There is no active license found.
        /// </summary>
        NoLicense,

        /// <summary>
        /// There is a test licence, and this test license is still active.
        /// </summary>
        TestLicenseFound,

        /// <summary>
        /// A test license was found, but it expired at a specific date.
        /// </summary>
        TestLicenseExpired,

        /// <summary>
        /// A license was found, and it is active.
        /// </summary>
        LicenseFound,

        /// <summary>
        /// A license was found, but it expired.
        /// </summary>
        LicenseExpired,

        /// <summary>
        /// Undefined state. A license may be not active, but this is not the evaluation time.
        /// So, licensing state may be undefined, up to the moment someone tries to access a licensed feature.
        /// </summary>
        Undefined,
        Allocated,
        ApplicationUser,
        Demo,
        ExactUserNumber,
        Expired,
        ExpiredExtended,
        FreeLicenseEvaluation,
        Full,
        GrantedExtended,
        HasValidLicense,
        InDemoMode,
        LatencyCheck,
        LicenseValid,
        Live,
        MoreThanOneUserLicense,
        MoreUsers,
        MultiUserNetwork,
        New,
        NoBasicUserLicense,
        NoLicenseDefinedForUser,
        NoLicenseRegistered,
        NoUserLeft,
        NoUsersDefined,
        NoValidApplicationLicenseFound,
        None,
        NotRegistered,
        NotTheRegisteredUser,
        Technical,
        TechnicalUser,
        TestMode,
        Trial,
        TrialExpired,
        Unchecked,
        UnknownException,
        Unregistered,
        UserLicenseNeeded,
        ValidKeyAvailable
    }
}
