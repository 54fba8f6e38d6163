/*
 * Defines a contract whose implementers expose one readable, writable string property.
 */
namespace TellaLin.Interfaces.ConfigurationProvider;

public interface ITpBusinessConfiguration
{
    string ModulePath { get; set; }
}
