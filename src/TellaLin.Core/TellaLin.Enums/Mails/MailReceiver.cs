/*
 * Bit flags that select mail recipients. Each base member is one bit, so members combine with |,
 * and the later names are aliases that share those bits.
 */
namespace TellaLin.Enums.Mails
{
    [System.Flags]
    public enum MailReceiver
    {
        Nobody = 0, User = 1, Manager = 2, PriorityManager = 4, CustomMailAddress = 8, Admin = 16, ProjectManager = 32,
        SingleUser = 64, AllManagers = 128, SupplementiveManager = 256, Chief = 512, MailToCreatorOrLeader = 1024, LoggedOnUser = 2048,
        None = Nobody, MailToUser = User, MailToLeader = Manager, DirectManager = Manager, ManagerAll = AllManagers,
        MailToCustomMailAddress = CustomMailAddress, MailAddressFromSettings = CustomMailAddress,
        /// <summary>
        /// All is 1+2+4+8+16+32 = 63, so SingleUser, AllManagers and every higher bit lie outside
        /// it.
        /// </summary>
        All = User | Manager | PriorityManager | CustomMailAddress | Admin | ProjectManager
    }
}
