using TellaLin.Dao.Groups;
using TellaLin.Enums.Groups;

namespace TellaLin.Dao.Users
{
  /// <summary>
  /// Interface for leading users
  /// </summary>
  public interface ILeadingUser
  {
    /// <summary>
    /// the leading user
    /// </summary>
    IUser LeadingUser { get; set; }

    /// <summary>
    /// the user which can be managed by the leading user
    /// </summary>
    IUser CoveredUser { get; set; }
    
    /// <summary>
    /// user group to which the relation applies to
    /// </summary>
    IUserGroup Group { get; set; }

    /// <summary>
    /// if this entry acts as a permission to edit covered users or to only observe them
    /// </summary>
    LeaderType LeaderType { get; set; }
  }
}
