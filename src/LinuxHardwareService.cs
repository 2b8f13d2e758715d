/*
 * Reads the operating system's display name from the os-release file, and takes machine and domain
 * names from the runtime. A failed read is logged as two warnings and yields an empty string
 * instead of an exception.
 */
using Launcher.OS.Interfaces;
using Launcher.Resources;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Linq;

namespace Launcher.OS.Linux
{
    public class LinuxHardwareService : IHardwareService
    {
        private readonly ILogger _logger;

        public LinuxHardwareService(ILogger<LinuxHardwareService> logger)
        {
            this._logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public string GetFormattedOsVersion()
        {
            string releaseInformation = string.Empty;
            try
            {
                if (File.Exists("/etc/os-release"))
                {
                    // Takes the first PRETTY_NAME line and keeps the text between the first and
                    // second '=', with quotes trimmed from both ends: PRETTY_NAME="Example OS 1"
                    // gives Example OS 1. A file without such a line gives an empty string.
                    releaseInformation = File.ReadLines("/etc/os-release").FirstOrDefault(l => l.StartsWith("PRETTY_NAME"))?.Split('=')[1].Trim('"') ?? string.Empty;
                }
            }
            catch (Exception ex)
            {
                _logger.LogWarning(TextResources.Launcher.OSVersionUnknown());
                _logger.LogWarning(TextResources.Launcher.UnableToReadFile("/etc/os-release", ex.Message));
            }

            return releaseInformation;
        }

        public string Fqdn => Environment.UserDomainName;

        public string MachineName => Environment.MachineName;
    }
}
