/*
 * Describes the machine the launcher runs on: its OS version for display, and its domain and
 * machine names.
 */
namespace Launcher.OS.Interfaces
{
    public interface IHardwareService
    {
        string GetFormattedOsVersion();

        string Fqdn { get; }

        string MachineName { get; }
    }
}
