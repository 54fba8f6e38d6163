/*
 * Maps a module key to that module's password key.
 */
namespace TellaLin.Module.Infrastructure.Configuration
{
    public interface ITechnicalAccounts { string GetModulePasswordKey(string moduleKey); }
}
