/*
 * Declares typed key-value reads that fall back to a default, and typed writes.
 */
namespace TellaLin.Business.Client.Registry
{
    public interface IRegistry
    {
        T GetValue<T>(string key, T defaultValue);
        void SetValue<T>(string key, T value);
    }
}
