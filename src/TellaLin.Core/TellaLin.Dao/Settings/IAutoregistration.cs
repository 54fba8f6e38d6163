using TellaLin.Enums.Users;

namespace TellaLin.Dao.Settings
{
  /// <summary>
  /// Interface for autoregistration
  /// </summary>
  public interface IAutoregistration
  {
    /// <summary>
    /// Automatic registration if the companies SAML server integration is active
    /// </summary>
    bool IsAutoregistrationAllowed { get; set; }

    /// <summary>
    /// Users are created with this access rights
    /// </summary>
    UserRights DefaultUserRights { get; set; }

    /// <summary>
    /// Settings are determined from this user postet by SAML server
    /// </summary>
    bool IsAutomaticLicensing { get; set; }
  }
}
