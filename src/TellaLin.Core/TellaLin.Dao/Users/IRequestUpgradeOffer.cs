namespace TellaLin.Dao.Users
{
  /// <summary>
  /// Contact data of a request for an upgrade offer
  /// </summary>
  public interface IRequestUpgradeOffer
  {
    string FullName { get; set; }
    string Company { get; set; }
    string Email { get; set; }
    string Phone { get; set; }
  }
}
