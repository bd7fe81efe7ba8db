/*
 * Read-only access to three paths: executable, data root and configuration.
 */
namespace MInfraIS2Mgmt
{
    public interface ISrvEnvironment
    {
        string ExePath { get; }
        string DataRootPath { get; }
        string ConfigurationPath { get; }
    }
}
