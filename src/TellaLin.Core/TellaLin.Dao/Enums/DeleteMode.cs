/*
 * Two real delete modes; every other member aliases Physical or Logical.
 */
namespace TellaLin.Dao.Users
{
    public enum DeleteMode
    {
        Physical,
        Logical,
        BackupRemove = Physical, ExactDelete = Physical, FullDelete = Physical, Hard = Physical,
        AnonymizeOnly = Logical
    }
}
